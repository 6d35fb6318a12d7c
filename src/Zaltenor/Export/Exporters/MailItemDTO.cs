/*
 * Builds a flat, XML-serializable snapshot of a mail item under a "Message" root element.
 * FromMailItem fills it by reflection. It first copies each public property declared on IMailItem
 * that has a same-named DTO property, then each matching property of the item's header, so header
 * values win where both share a name. Body text and property values lose control characters along
 * the way, and the header's extra properties become a list of name/value pairs.
 */
using System;
using System.Xml.Serialization;
using Zaltenor.Mail;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Zaltenor.Export.Exporters
{
	[XmlRoot("Message")]
	public class MailItemDTO
	{
		/// <summary>
		/// XmlSerializer requires this parameterless constructor.
		/// </summary>
		public MailItemDTO()
		{
		}

		public int AttachmentCount { get; set; }

		public bool IsUnread { get; set; }

		public BodyType BodyType { get; set; }

		public string Body { get; set; }

		public string BodyAsPlainText { get; set; }

		public string TransportHeader { get; set; }

		public MailProperty[] Properties { get; set; }

		public int CacheId { get; set; }

		public long Size { get; set; }

		public decimal SizeKB { get; set; }

		public string Subject { get; set; }

		public MailAddress From { get; set; }

		public MailAddresses To { get; set; }

		public MailAddresses CC { get; set; }

		public MailAddresses BCC { get; set; }

		public bool HasDeliveryTime { get; set; }

		public DateTime DeliveryTime { get; set; }

		public DateTime DeliveryTimeUTC { get; set; }

		public bool HasSubmitTime { get; set; }

		public DateTime SubmitTime { get; set; }

		public DateTime SubmitTimeUTC { get; set; }

		public bool HasAttachments { get; set; }

		public string InternalPath { get; set; }

		public List<ExtraPropertyDTO> ExtraProperties { get; set; }

		public static MailItemDTO FromMailItem(IMailItem item)
		{
			MailItemDTO result = new MailItemDTO();

			Type resultType = typeof(MailItemDTO);
			foreach (PropertyInfo inputProperty in typeof(IMailItem).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				PropertyInfo outputProperty = resultType.GetProperty(inputProperty.Name, BindingFlags.Instance | BindingFlags.Public);
				if (outputProperty != null)
				{
					var value = inputProperty.GetValue(item);

					if (outputProperty.Name == "Properties")
					{
						if (value is MailProperty[] properties)
						{
							// ToList forces the deferred Select to run, so the lambda rewrites
							// each element's Value. The list it builds is discarded, and the array
							// itself is assigned below.
							properties.Select(x =>
							{
								x.Value = x.Value == null ? null : removeControlCharacters(x.Value);
								return x;
							}).ToList();
						}

						outputProperty.SetValue(result, value);
					}
					else if (outputProperty.Name == "Body" || outputProperty.Name == "BodyAsPlainText")
					{
						outputProperty.SetValue(result, value == null ? null : removeControlCharacters(value.ToString()));
					}
					else
					{
						outputProperty.SetValue(result, value);
					}
				}
			}

			MailHeader header = item.Header;
			foreach (PropertyInfo inputProperty in header.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				PropertyInfo outputProperty = resultType.GetProperty(inputProperty.Name, BindingFlags.Instance | BindingFlags.Public);
				// ExtraProperties is skipped here because the header exposes key/value pairs while
				// the DTO holds a list of ExtraPropertyDTO; it is converted below.
				if (outputProperty != null && inputProperty.Name != "ExtraProperties")
				{
					var value = inputProperty.GetValue(header);
					outputProperty.SetValue(result, value);
				}
			}

			foreach (var extraProperty in header.ExtraProperties)
			{
				// The list is created on the first entry, so it stays null when the header has no
				// extra properties.
				if (result.ExtraProperties == null)
					result.ExtraProperties = new List<ExtraPropertyDTO>();
				result.ExtraProperties.Add(new ExtraPropertyDTO()
				{
					Name = extraProperty.Key,
					Value = extraProperty.Value
				});
			}

			return result;
		}

		/// <summary>
		/// Removes every run of Unicode "Other" characters (control, format, surrogate, private-use
		/// and unassigned), including CR, LF and tab, so "a\r\nb" becomes "ab". Null and empty
		/// strings pass through unchanged.
		/// </summary>
		private static string removeControlCharacters(string input)
		{
			if (!string.IsNullOrEmpty(input))
				return Regex.Replace(input, @"\p{C}+", string.Empty);
			return input;
		}
	}

	/// <summary>
	/// Name/value pair that mirrors one header extra property.
	/// </summary>
	public class ExtraPropertyDTO
	{
		public string Name { get; set; }

		public string Value { get; set; }
	}
}
