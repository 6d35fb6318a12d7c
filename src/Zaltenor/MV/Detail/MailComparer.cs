/*
 * Orders mail headers for list sorting by one chosen column. The switch picks a field and compares
 * x with y in ascending order, and the sign is flipped at the end for descending order. Address
 * lists compare as names joined with ';'. Times, sizes and the attachment flag compare by value.
 * File and SourceFormat need both headers to be MailLink instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaltenor.Mail;


namespace Zaltenor.MV.Detail
{
	internal class MailComparer<T> : IComparer<T>
		where T : MailHeader
	{
		private MailSortBy sortBy;
		private MailSortOrder sortOrder;

		#region .ctor

		/// <summary>
		/// Both settings stay fixed for the comparer's lifetime, so a different sort needs a new
		/// instance.
		/// </summary>
		public MailComparer(MailSortBy sortBy, MailSortOrder sortOrder)
		{
			this.sortBy = sortBy;
			this.sortOrder = sortOrder;
		}

		#endregion // .ctor


		#region IComparer<MailHeader> Members

		public int Compare(T x, T y)
		{
			int result = 0;

			string x1 = string.Empty;
			string y1 = string.Empty;

			switch (sortBy)
			{
				case MailSortBy.From:
					// This is a culture-sensitive string comparison, and a null From or Address on
					// x throws NullReferenceException.
					result = x.From.Address.CompareTo(y.From.Address);

					break;

				case MailSortBy.To:
					// Example: To names "Ann" and "Bob" give "Ann;Bob", which sorts before "Bob"
					// because 'A' comes before 'B'.
					var xArr = string.Join(";", x.To.Select(a => a.Name).ToArray());
					var yArr = string.Join(";", y.To.Select(a => a.Name).ToArray());
					result = xArr.CompareTo(yArr);

					break;

				case MailSortBy.CC:
					xArr = string.Join(";", x.CC.Select(a => a.Name).ToArray());
					yArr = string.Join(";", y.CC.Select(a => a.Name).ToArray());
					result = xArr.CompareTo(yArr);

					break;

				case MailSortBy.BCC:
					xArr = string.Join(";", x.BCC.Select(a => a.Name).ToArray());
					yArr = string.Join(";", y.BCC.Select(a => a.Name).ToArray());
					result = xArr.CompareTo(yArr);

					break;

				case MailSortBy.Subject:
					result = x.Subject.CompareTo(y.Subject);

					break;

				case MailSortBy.SubmitTime:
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
					// A header without attachments sorts before one with them, and equal flags
					// leave 0.
					if (!x.HasAttachments && y.HasAttachments)
					{
						result = -1;
					}
					else if (x.HasAttachments && !y.HasAttachments)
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
					// The cast throws InvalidCastException for a header that is not a MailLink.
					result = ((MailLink)x).Filename.CompareTo(((MailLink)y).Filename);

					break;

				case MailSortBy.InternalPath:
					result = x.InternalPath.CompareTo(y.InternalPath);

					break;

				case MailSortBy.SourceFormat:
					var s = ((MailLink)x).SourceFormat.ToString();
					// The formats compare by their enum names as text, not by their numeric
					// values.
					result = ((MailLink)x).SourceFormat.ToString()
						.CompareTo(((MailLink)y).SourceFormat.ToString());

					break;

				// An unhandled column leaves 0, so every pair compares equal and the order is left
				// to the sort algorithm.
				default:

					break;
			}

			// Negating only swaps the sign: sizes 10 and 20 give -1, or 1 when descending.
			if (sortOrder == MailSortOrder.Des)
			{
				result = -result;
			}

			return result;
		}

		#endregion // IComparer<T> Members
	}
}
