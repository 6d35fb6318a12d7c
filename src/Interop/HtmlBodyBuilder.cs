/*
 * Builds the HTML that MimeMessageConverter shows for a MIME message: it walks the message, takes
 * the richest body of each multipart/alternative, turns a plain or flowed text body into HTML, and
 * in an HTML body replaces references to related parts (cid: or content-location) with data: URIs
 * so the body shows its inline images on its own. a() returns the result, or null without a body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MimeKit;
using MimeKit.Text;
using MimeKit.Tnef;

namespace Interop
{
    internal class HtmlBodyBuilder : MimeVisitor
    {
        private readonly List<MultipartRelated> stack = new List<MultipartRelated>();
        private string body;

        internal string a()
        {
            return body;
        }

        protected override void VisitMultipartAlternative(MultipartAlternative alternative)
        {
            // The last alternative is the most faithful one.
            for (int i = alternative.Count - 1; i >= 0 && body == null; i--)
            {
                alternative[i].Accept(this);
            }
        }

        protected override void VisitMultipartRelated(MultipartRelated related)
        {
            var root = related.Root;
            stack.Add(related);
            root?.Accept(this);
            stack.RemoveAt(stack.Count - 1);
        }

        protected override void VisitTextPart(TextPart entity)
        {
            if (body != null || entity.IsAttachment)
            {
                return;
            }

            TextConverter converter;
            if (entity.IsHtml)
            {
                converter = new HtmlToHtml { HtmlTagCallback = HtmlTagCallback };
            }
            else if (entity.IsFlowed)
            {
                var flowed = new FlowedToHtml();
                if (entity.ContentType.Parameters.TryGetValue("delsp", out string delsp))
                {
                    flowed.DeleteSpace = delsp.ToLowerInvariant() == "yes";
                }
                converter = flowed;
            }
            else
            {
                converter = new TextToHtml();
            }

            body = converter.Convert(entity.Text);
        }

        protected override void VisitTnefPart(TnefPart entity)
        {
            // The TNEF body parts become ordinary MIME parts first.
            foreach (var part in entity.ExtractAttachments())
            {
                part.Accept(this);
            }
        }

        protected override void VisitMessagePart(MessagePart entity)
        {
            // An attached message is an attachment, not part of this body.
        }

        private bool TryGetImage(string url, out MimePart image)
        {
            image = null;
            if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out var uri))
            {
                return false;
            }

            for (int i = stack.Count - 1; i >= 0; i--)
            {
                int index = stack[i].IndexOf(uri);
                if (index == -1)
                {
                    continue;
                }

                image = stack[i][index] as MimePart;
                return image != null;
            }

            return false;
        }

        private static string GetDataUri(MimePart image)
        {
            using (var memory = new MemoryStream())
            {
                image.Content.DecodeTo(memory);
                return string.Format("data:{0};base64,{1}", image.ContentType.MimeType, Convert.ToBase64String(memory.ToArray()));
            }
        }

        private void HtmlTagCallback(HtmlTagContext ctx, HtmlWriter htmlWriter)
        {
            if (ctx.TagId == HtmlTagId.Image && !ctx.IsEndTag && stack.Count > 0)
            {
                ctx.WriteTag(htmlWriter, false);
                foreach (var attribute in ctx.Attributes)
                {
                    if (attribute.Id == HtmlAttributeId.Src && TryGetImage(attribute.Value, out var image))
                    {
                        htmlWriter.WriteAttributeName(attribute.Name);
                        htmlWriter.WriteAttributeValue(GetDataUri(image));
                    }
                    else
                    {
                        htmlWriter.WriteAttribute(attribute);
                    }
                }
            }
            else
            {
                ctx.WriteTag(htmlWriter, true);
            }
        }
    }

    /// <summary>
    /// The date a MIME message was received: the date after the last ';' of its topmost Received
    /// header, or null when it has none that parses.
    /// </summary>
    internal static class MimeMessageReceivedDate
    {
        extension(MimeMessage message)
        {
            internal DateTimeOffset? ReceivedDate
            {
                get
                {
                    foreach (var header in message.Headers)
                    {
                        if (header.Id != HeaderId.Received)
                        {
                            continue;
                        }

                        var value = header.Value ?? string.Empty;
                        var semicolon = value.LastIndexOf(';');
                        if (semicolon >= 0 && MimeKit.Utils.DateUtils.TryParse(value.Substring(semicolon + 1).Trim(), out var date))
                        {
                            return date;
                        }
                    }

                    return null;
                }
            }
        }
    }
}
