/*
 * Orders mail headers for a list sort by one field, with the field and the direction fixed at
 * construction. Compare picks a rule for the chosen field and yields a negative, zero or positive
 * result for ascending order. It then flips the sign when the order is descending. A field the
 * switch does not list leaves the result at zero, so such headers count as equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaltenor.Mail;
using Zaltenor.MV.Detail;

namespace Licensing
{
	///////////////////////////////////////////////////////////////////////////
	class MailHeaderComparer<T> : IComparer<T> where T : MailHeader
	{
		private MailSortBy sortBy;
		private MailSortOrder sortOrder;

		///////////////////////////////////////////////////////////////////////////
		public MailHeaderComparer(MailSortBy sortBy, MailSortOrder sortOrder)
		{
			this.sortBy = sortBy;
			this.sortOrder = sortOrder;
		} // Constructor

		///////////////////////////////////////////////////////////////////////////
		public int Compare(T x, T y)
		{
			int result = 0;

			string xString = string.Empty;
			string yString = string.Empty;

			switch(sortBy)
			{
				case MailSortBy.From:
					// Senders compare by address alone, using string CompareTo, which follows the
					// current culture.
					result = x.From.Address.CompareTo(y.From.Address);
					break;

				case MailSortBy.To:
					// Recipient lists compare as one string of display names joined by semicolons.
					// For example, To = {Ann, Bob} becomes "Ann;Bob", which sorts before "Bob"
					// because the first character decides. Addresses play no part here.
					xString = string.Join(";", x.To.Select(item => item.Name).ToArray());
					yString = string.Join(";", y.To.Select(item => item.Name).ToArray());
					result = xString.CompareTo(yString);
					break;

				case MailSortBy.CC:
					xString = string.Join(";", x.CC.Select(item => item.Name).ToArray());
					yString = string.Join(";", y.CC.Select(item => item.Name).ToArray());
					result = xString.CompareTo(yString);
					break;

				case MailSortBy.BCC:
					xString = string.Join(";", x.BCC.Select(item => item.Name).ToArray());
					yString = string.Join(";", y.BCC.Select(item => item.Name).ToArray());
					result = xString.CompareTo(yString);
					break;

				case MailSortBy.Subject:
					result = x.Subject.CompareTo(y.Subject);
					break;

				case MailSortBy.SubmitTime:
					// Times are compared with relational operators, so the result is exactly -1, 0
					// or 1, and equal times leave it at 0.
					if (x.SubmitTime < y.SubmitTime)
					{
						result = -1;
					}
					else if (x.SubmitTime > y.SubmitTime)
					{
						result = 1;
					}
					break;

				case MailSortBy.ReceivedTime:
					if (x.DeliveryTime < y.DeliveryTime)
					{
						result = -1;
					}
					else if (x.DeliveryTime > y.DeliveryTime)
					{
						result = 1;
					}
					break;

				case MailSortBy.HasAttachments:
					// In ascending order, headers without attachments come first: x without and y
					// with gives -1.
					if ((!x.HasAttachments) && (y.HasAttachments))
					{
						result = -1;
					}
					else if ((x.HasAttachments) && (!y.HasAttachments))
					{
						result = 1;
					}
					break;

				case MailSortBy.Size:
					if (x.Size < y.Size)
					{
						result = -1;
					}
					else if (x.Size > y.Size)
					{
						result = 1;
					}
					break;

				case MailSortBy.File:
					result = x.Filename.CompareTo(y.Filename);
					break;

				case MailSortBy.InternalPath:
					result = x.InternalPath.CompareTo(y.InternalPath);
					break;

				case MailSortBy.SourceFormat:
					// The format is compared by its name text, not its numeric value, so the order
					// is alphabetical by member name.
					result = x.SourceFormat.ToString().CompareTo(y.SourceFormat.ToString());
					break;
			}

            // Negating once after the switch reverses every case at once. For sizes 10 and 20,
            // ascending gives -1 and descending gives 1.
            if (sortOrder == MailSortOrder.Des)
            {
                result = -result;
            }

            return result;
        }
    }
}
