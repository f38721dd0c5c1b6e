/*
 * Base for outgoing mail: recipients, attachments, subject and body are settable members filled by
 * the caller, and a subclass does the actual sending in Send.
 */
using System.Collections.Generic;

namespace Galretia.Logic.Features.Mail
{
    public abstract class MailBase
    {
        /// <summary>
        /// Lists start empty and strings as "", so callers can add entries without null checks.
        /// </summary>
        public MailBase()
        {
            ToList = new List<string>();
            CcList = new List<string>();
            BccList = new List<string>();
            AttachmentList = new List<string>();
            Subject = "";
            Body = "";
        }

        public List<string> ToList {get;set;}

        public List<string> CcList {get;set;}

        public List<string> BccList { get; set; }

        public List<string> AttachmentList { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public abstract bool Send();
    }
}
