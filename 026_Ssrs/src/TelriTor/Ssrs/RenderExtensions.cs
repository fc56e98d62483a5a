/*
 * Maps short format keys to descriptors holding a name, a MIME type and a display title; the table
 * is filled once in the RenderExtensions constructor, and Get searches it by MIME type rather than
 * by key.
 */
using System;
using System.Collections;

namespace TelriTor.Ssrs
{
    public class RenderExtension
    {
        private string name;
        private string extension;
        private string fullName;
        /// <summary>
        /// Arguments come in name, MIME type, title order, and the second one is what Extension
        /// returns.
        /// </summary>
        public RenderExtension(string name, string extension, string fullname)
        {
            this.name = name;
            this.extension = extension;
            this.fullName = fullname;
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }
        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }
    }

    /// <summary>
    /// Hashtable.Add throws on a repeated key, so each new format needs a key not already listed.
    /// </summary>
    public class RenderExtensions : Hashtable
    {
        public RenderExtensions() : base()
        {
            Add("csv", new RenderExtension("csv", "text/plain; charset=utf-8", "Comma Separated Values File"));
            Add("xlsx", new RenderExtension("xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "Excel 2007-2010 File"));
            Add("pdf", new RenderExtension("pdf", "application/pdf", "Portable Document File (pdf)"));
            Add("rpt", new RenderExtension("rpt", "application/octet-stream", "Crystal Reports File"));
            Add("rtf", new RenderExtension("rtf", "application/rtf", "Rich Text File (rtf)"));
            Add("mht", new RenderExtension("mht", "message/rfc822", "Web Archive (Single HTML) Report (mht)"));
            // The htm key reuses the mht descriptor values, so looking up "htm" yields Name "mht".
            Add("htm", new RenderExtension("mht", "message/rfc822", "Web Archive (Single HTML) Report (mht)"));
            Add("mhtml", new RenderExtension("mhtml", "message/rfc822", "Web Archive (Single HTML) Report (mht)"));
            Add("xml", new RenderExtension("xml", "application/xml", "XML File with Report Data"));
            Add("xls", new RenderExtension("xls", "application/vnd.ms-excel", "Excel (97-2003) Report"));
            Add("docx", new RenderExtension("docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "Word 2007-2010 Report"));
        }

        /// <summary>
        /// Matching is a case-insensitive suffix test on the MIME type; for example, "PDF" matches
        /// "application/pdf". A null argument throws, and an empty one matches whichever entry is
        /// enumerated first.
        /// </summary>
        public RenderExtension Get(string extension)
        {
            // Hashtable enumeration does not follow insertion order, so when entries share a MIME
            // type, such as the three message/rfc822 ones, which one is returned is not fixed.
            foreach (DictionaryEntry val in this)
            {
                RenderExtension renderExtension = (RenderExtension)val.Value;
                if (renderExtension.Extension.ToLowerInvariant().EndsWith(extension.ToLowerInvariant()))
                    return renderExtension;
            }
            // Reached when no entry's MIME type ends with the argument.
            return null;
        }
    }
}
