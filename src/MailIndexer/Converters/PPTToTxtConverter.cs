/*
 * Extracts text from a .pptx file opened read-only, from a path or a stream. The document-level
 * GetAllTextInSlide walks the slide ID list in presentation order, resolves each relationship ID
 * to its slide part, and collects that slide's paragraphs through the part-level overload. All
 * paragraphs of all slides are joined with ", ", so boundaries between slides and between
 * paragraphs both appear only as that separator. A presentation with no presentation part or slide
 * list yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Presentation;
using Drawing = DocumentFormat.OpenXml.Drawing;

namespace MailIndexer.Converters
{
    public class PPTToTxtConverter
    {
        public static string Convert(string presentationFile)
        {            
            // Open the presentation as read-only.
            using (PresentationDocument presentationDocument = PresentationDocument.Open(presentationFile, false))
            {
                var texts = GetAllTextInSlide(presentationDocument);
                return string.Join(", ", texts);
            }
        }


        public static string Convert(Stream s)
        {
            // Open the presentation as read-only.
            using (PresentationDocument presentationDocument = PresentationDocument.Open(s, false))
            {
                var texts = GetAllTextInSlide(presentationDocument);
                return string.Join(", ", texts);
            }
        }

        private static IEnumerable<string> GetAllTextInSlide(PresentationDocument presentationDocument)
        {
            if (presentationDocument == null)
            {
                throw new ArgumentNullException("presentationDocument");
            }

            List<string> allTexts = new List<string>();

            // Get a PresentationPart object from the PresentationDocument object.
            PresentationPart presentationPart = presentationDocument.PresentationPart;

            if (presentationPart != null && presentationPart.Presentation != null)
            {
                // Get a Presentation object from the PresentationPart object.
                DocumentFormat.OpenXml.Presentation.Presentation presentation = presentationPart.Presentation;

                if (presentation.SlideIdList != null)
                {
                    foreach (var slideId in presentation.SlideIdList)
                    {
                        // A child of the slide ID list that is not a SlideId makes this cast throw
                        // InvalidCastException.
                        DocumentFormat.OpenXml.Presentation.SlideId dslideId = (DocumentFormat.OpenXml.Presentation.SlideId)slideId;

                        string rid = dslideId.RelationshipId;
                        // The relationship ID links the slide entry to its part, and the part
                        // found is cast to SlidePart.
                        var slidePart = (SlidePart)presentationPart.GetPartById(rid);

                        var texts = GetAllTextInSlide(slidePart);

                        // The slide overload returns null rather than an empty array for a slide
                        // without text, hence this check.
                        if (texts != null)
                        {
                            allTexts.AddRange(texts);
                        }                     
                    }
                }
            }

            return allTexts;
        }

        // Get the text of every paragraph in the slide.
        private static string[] GetAllTextInSlide(SlidePart slidePart)
        {
            if (slidePart == null)
            {
                throw new ArgumentNullException("presentationDocument");
            }

            var paragraphs = new LinkedList<string>();
            if (slidePart.Slide != null)
            {
                // Descendants finds paragraphs at any depth, including inside shapes, tables and
                // groups; notes are kept in separate parts and are not read here.
                var paragraphsInSlide = slidePart.Slide.Descendants<Drawing.Paragraph>();
                foreach(var paragraph in paragraphsInSlide)
                {
                    StringBuilder paragraphText = new StringBuilder();
                    var texts = paragraph.Descendants<Drawing.Text>();
                    foreach (var text in texts)
                    {
                        paragraphText.Append(text.Text);
                    }
                    if (paragraphText.Length > 0)
                        paragraphs.AddLast(paragraphText.ToString());
                }               
            }

            if (paragraphs.Count > 0)
                return paragraphs.ToArray();
            else
                return null;
        }
    }
}
