/*
 * Builds an HTML file for one mail item in a fresh temp folder and returns its path. An HTML body
 * is exported by the mail item itself, then the embedded style and script resources are spliced in
 * at regex matches. Any other body is turned into an HTML fragment and placed into the embedded
 * page template. Both paths fill header placeholders through PrepareHTML and write the result with
 * SaveContentToFile. FormatMessage sets _formatOfDate and _tempFolder on each call, and
 * PrepareHTML reads _formatOfDate, so FormatMessage has to run before either helper.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using Zaltenor.Mail;
using Zaltenor.Toys;
using RtfPipe;
using App.Localization;

namespace Zaltenor.MV.Mail
{
  /// <summary>
  /// Converts Mail to HTML
  /// </summary>
  public class MailHTMLFormatter
  {
    /// <summary>
    /// HTML temp store
    /// </summary>
    private String _tempFolder = null;

    /// <summary>
    /// date format
    /// </summary>
    private String _formatOfDate = null;

    /// <summary>
    /// formats mail and create file
    /// </summary>
    /// <returns>path to file</returns>
    public String FormatMessage(IMailItem mail)
    {
      // Falls back to the localized date format when Settings is null or has no DateFormat.
      _formatOfDate = AppContext.Settings?.DateFormat ?? Localizer.MailHTMLFormatter_FormatOfDate;
      String bstr = null;
      // Each call makes a new temp folder, so paths returned by earlier calls are not overwritten.
      _tempFolder = TempFolder.CreateFolder();
      String r = Path.Combine(_tempFolder, Localizer.MailHTMLFormatter_FormatMessage_MessageHTML);

      // explorer expected result format
      if (null == AppContext.Settings || !AppContext.Settings.UsePlainTextBody)
      {
        // A null Settings counts as "plain text not forced", so an HTML body then takes the direct
        // export path.
        if (BodyType.HTML == mail.BodyType)
        {
          // Format writes into r itself, so the template steps below are skipped.
          this.Format(mail, r);
          return r;
        }
      }
      // Reached for a plain text body, or when the setting forces plain text. For example, an HTML
      // body with UsePlainTextBody set lands here and is shown as encoded text.
      if ((null != AppContext.Settings && AppContext.Settings.UsePlainTextBody) || (BodyType.HTML != mail.BodyType && BodyType.RichText != mail.BodyType))
      {
        bstr = Localizer.MailHTMLFormatter_FormatMessage_StartPre + HttpUtility.HtmlEncode(mail.BodyAsPlainText) + Localizer.MailHTMLFormatter_EndPre;
      }
      else if (BodyType.RichText == mail.BodyType)
      {
        // An empty RTF body gives an empty fragment instead of being passed to the converter.
        bstr = String.IsNullOrEmpty(mail.Body) ? String.Empty : global::RtfPipe.Rtf.ToHtml(mail.Body, (RtfHtmlSettings)null);
      }
      // The error flag replaces whatever body was built above.
      if ((mail.Header.Tag as MailDex.Lib.Messaging.Message).HasErrors)
      {
        bstr = Localizer.MailHTMLFormatter_FormatMessage_ErrorsMessageHTML;
      }
      // The body is substituted last, so the style and script replacements never scan the message
      // text.
      String his = this.ReadFromResources(Localizer.MailHTMLFormatter_FormatMessage_MFSMailDexV2_Library_MailDex32_HTMLTemplates_Template_htm)
        .Replace(Localizer.MailHTMLFormatter_FormatMessage__style_, this.ReadFromResources(Localizer.MailHTMLFormatter_FormatMessage_MFSMailDexV2_Library_MailDex32_HTMLTemplates_MailDexStyle_css))
        .Replace(Localizer.MailHTMLFormatter_FormatMessage__script_, this.ReadFromResources(Localizer.MailHTMLFormatter_FormatMessage_MFSMailDexV2_Library_MailDex32_HTMLTemplates_FontAdapt_js))
        .Replace(Localizer.MailHTMLFormatter_FormatMessage__script2_, this.ReadFromResources(Localizer.MailHTMLFormatter_FormatMessage_MFSMailDexV2_Library_MailDex32_HTMLTemplates_CIDScript_js))
        .Replace(Localizer.MailHTMLFormatter_FormatMessage__body_, bstr);
      his = this.PrepareHTML(mail, his);
      // The subject is HTML-encoded, so markup characters in it show as text.
      his = his.Replace(Localizer.MailHTMLFormatter_FormatMessage__subject_, HttpUtility.HtmlEncode(mail.Header.Subject));
      this.SaveContentToFile(r, his);
      return r;
    }

    /// <summary>
    /// Exports the mail's own HTML to dn, reads it back, injects resources and header values, and
    /// rewrites the same file.
    /// </summary>
    private void Format(IMailItem mail, String dn)
    {
      mail.ExportBodyHTML(dn);
      String hs;
      using (Stream fs = new FileStream(dn, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        StreamReader sr = new StreamReader(fs);
        hs = sr.ReadToEnd();
        fs.Flush();
        sr.Close();
      }
      // An empty export becomes the localized error text, so the viewer never gets a blank file.
      if (String.IsNullOrEmpty(hs))
      {
        hs = Localizer.MailHTMLFormatter_Format_Unknown_conversion_error;
      }
      hs = this.ReplaceTags(hs);
      hs = this.PrepareHTML(mail, hs);
      this.SaveContentToFile(dn, hs);
    }

    /// <summary>
    /// saves content to file
    /// </summary>
    private void SaveContentToFile(String fname, String hs)
    {
      // write to fi-le
      using (Stream fs = new FileStream(fname, FileMode.Create, FileAccess.Write, FileShare.None))
      {
        // FileMode.Create truncates an existing file, so rewriting the exported file in Format
        // replaces its content completely.
        StreamWriter sw = new StreamWriter(fs);
        sw.Write(hs);
        sw.Flush();
        sw.Close();
      }
    }

    /// <summary>
    /// prepares header infromation
    /// </summary>
    private String PrepareHTML(IMailItem im, String hs)
    {
      // Header values are keyed by field name. The same collection later receives element values
      // and, optionally, attachments.
      NameValueCollection nv = new NameValueCollection();
      MailHTMLHeader.PrepareValuesForHeader(im.Header, MailHTMLConfiguration.Visible, nv, _formatOfDate);
      MailHTMLHeader.PrepareValuesForElements(MailHTMLConfiguration.Visible, nv);
      if (MailHTMLConfiguration.Visible.IncludeAttachments)
      {
        nv.Add(Localizer.MailHTMLFormatter_PrepareHTML_Attachments, MailHTMLHeader.GenerateAttachments(im, MailHTMLConfiguration.Visible, null));
      }
      // Each key is replaced in two placeholder forms. Before substitution, each of four localized
      // strings in the value is replaced with the same StringTable text.
      foreach (string key in nv)
      {
        hs = hs.Replace(Localizer.MailHTMLFormatter_PrepareHTML__0__ + key + Localizer.MailHTMLFormatter_PrepareHTML__1_, nv[key].Replace(Localizer.MailHTMLFormatter_PrepareHTML_Amp, StringTable.GetText44()).Replace(Localizer.MailHTMLFormatter_PrepareHTML_Lt, StringTable.GetText44()).Replace(Localizer.MailHTMLFormatter_PrepareHTML_Gt, StringTable.GetText44()).Replace(Localizer.MailHTMLFormatter_PrepareHTML_Quot, StringTable.GetText44()));
        hs = hs.Replace(Localizer.MailHTMLFormatter_PrepareHTML__0___0 + key + Localizer.MailHTMLFormatter_PrepareHTML__0___0, nv[key].Replace(Localizer.MailHTMLFormatter_PrepareHTML_Amp, StringTable.GetText44()).Replace(Localizer.MailHTMLFormatter_PrepareHTML_Lt, StringTable.GetText44()).Replace(Localizer.MailHTMLFormatter_PrepareHTML_Gt, StringTable.GetText44()).Replace(Localizer.MailHTMLFormatter_PrepareHTML_Quot, StringTable.GetText44()));
      }
      // Uses the configured font family, or the localized fallback when it is empty or Settings is
      // null.
      hs = hs.Replace(Localizer.MailHTMLFormatter_PrepareHTML__fontfamily_, String.IsNullOrEmpty(AppContext.Settings?.FontFamilyName) ? Localizer.MailHTMLFormatter_PrepareHTML_inherit : AppContext.Settings.FontFamilyName);
      return hs;
    }

    /// <summary>
    /// reads resource
    /// </summary>
    private String ReadFromResources(String ns)
    {
      // Reads an embedded manifest resource of the executing assembly by its full name as text.
      String hs = null;
      using (Stream fs = Assembly.GetExecutingAssembly().GetManifestResourceStream(ns))
      {
        using (StreamReader rs = new StreamReader(fs))
        {
          hs = rs.ReadToEnd();
          fs.Flush();
          rs.Close();
        }
      }
      return hs;
    }

    /// <summary>
    /// Each regex is matched against the already modified string, so insert positions refer to the
    /// current text. For example, if the h1 match ends at index 40, the style text goes in at 40
    /// and s1 is then searched in the longer string.
    /// </summary>
    private String ReplaceTags(String hs)
    {
      Regex rg_s1 = new Regex(Localizer.MailHTMLFormatter_Html_s1);
      Regex rg_h1 = new Regex(Localizer.MailHTMLFormatter_Html_h1);
      Regex rg_hd = new Regex(Localizer.MailHTMLFormatter_Html_hd);
      String bs = this.ReadFromResources(Localizer.MailHTMLFormatter_FormatMessage_MFSMailDexV2_Library_MailDex32_HTMLTemplates_MailDexStyle_css);
      String fs = this.ReadFromResources(Localizer.MailHTMLFormatter_FormatMessage_MFSMailDexV2_Library_MailDex32_HTMLTemplates_FontAdapt_js);
      Match h1m = rg_h1.Match(hs);
      if (h1m.Success)
      {
        Int32 x_bs = h1m.Index + h1m.Length;
        hs = hs.Insert(x_bs, bs);
      }
      Match s1m = rg_s1.Match(hs);
      if (s1m.Success)
      {
        Int32 x_fs = s1m.Index + s1m.Length;
        hs = hs.Insert(x_fs, fs + Localizer.MailHTMLFormatter_EndHead);
      }
      Match hdm = rg_hd.Match(hs);
      if (hdm.Success)
      {
        // Here the insertion goes before the match, while the two above go right after theirs.
        Int32 x_dl = hdm.Index;
        hs = hs.Insert(x_dl, Localizer.MailHTMLFormatter_EndHead + Localizer.MailHTMLFormatter_BeginHtml);
      }
      return hs;
    }
  }
}
