/*
 * Keeps mail headers in a list and exposes them as a collection of mail items. A new message item
 * is created from a header each time one is read through enumeration or CopyTo. Headers are added
 * directly, or gathered from file paths or mail links by a helper that appends to the same list.
 * Sort reorders the list in place with the header comparer. Adding, checking for or removing a
 * mail item directly throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaltenor.MV;
using Zaltenor.MV.Mail;
using Zaltenor.Mail;
using Zaltenor.Toys;
using MailDex.Lib.Readers;
using Licensing;

namespace Zaltenor.MV.Detail
{
	///////////////////////////////////////////////////////////////////////////
	public class MailCollection : ICollection<IMailItem>
	{
		/// <summary>
		/// The enumerator reads this list by position, so changing it during enumeration changes
		/// what is returned.
		/// </summary>
		internal List<MailHeader> headers = new List<MailHeader>();

		///////////////////////////////////////////////////////////////////////////
		public MailCollection()
		{
		} // Constructor

		///////////////////////////////////////////////////////////////////////////
		#region ICollection<IMailItem> Members

		///////////////////////////////////////////////////////////////////////////
		public void Add(string path)
		{
			// A single path is wrapped in an array so that the helper used by AddRange collects
			// its headers into the list.
			string[] paths = new string[] { path };

			MailManagerReplacementHelper.CollectHeaders(paths, headers);
		} // Add

		///////////////////////////////////////////////////////////////////////////
		public void Add(MailLink item)
		{
			MailLink[] links = new MailLink[] { item };

			MailManagerReplacementHelper.CollectHeaders(links, headers);
		} // Add

		///////////////////////////////////////////////////////////////////////////
		public void Add(MailHeader item)
		{
			headers.Add(item);
		} // Add

		///////////////////////////////////////////////////////////////////////////
		public void AddRange(IEnumerable<string> paths)
		{
			MailManagerReplacementHelper.CollectHeaders(paths, headers);
		} // AddRange

		///////////////////////////////////////////////////////////////////////////
		public void AddRange(IEnumerable<MailLink> links)
		{
			MailManagerReplacementHelper.CollectHeaders(links, headers);
		} // AddRange

		///////////////////////////////////////////////////////////////////////////
		public void AddRange(IEnumerable<MailHeader> headers)
		{
			this.headers.AddRange(headers);
		} // AddRange

		///////////////////////////////////////////////////////////////////////////
		public void Add(IMailItem item)
		{
			// Only headers, paths and links can be added; a mail item is rejected.
			throw new System.NotSupportedException();
		} // Add

		///////////////////////////////////////////////////////////////////////////
		public void Clear()
		{
			headers.Clear();
		} // Clear

		///////////////////////////////////////////////////////////////////////////
		public bool Contains(IMailItem item)
		{
			throw new System.NotSupportedException();
		} // Contains

		///////////////////////////////////////////////////////////////////////////
		public void CopyTo(IMailItem[] array, int arrayIndex)
		{
			// Fills the array from arrayIndex onward with one new item per header. For example, 3
			// headers copied at index 2 fill slots 2 to 4, so the array needs room for Count
			// entries past arrayIndex.
			for (int i = 0; i < headers.Count; i++)
			{
				array[arrayIndex + i] = new MessageMailItem(headers[i]);
			}
		} // CopyTo

		///////////////////////////////////////////////////////////////////////////
		public void Sort(MailSortBy sortBy, MailSortOrder sortOrder)
		{
			MailHeaderComparer<MailHeader> comparer = new MailHeaderComparer<MailHeader>(sortBy, sortOrder);

			// List.Sort is not stable, so headers the comparer treats as equal can come out in any
			// order.
			headers.Sort(comparer);
		}

		///////////////////////////////////////////////////////////////////////////
		public int Count
		{
			get { return headers.Count; }
		}

		///////////////////////////////////////////////////////////////////////////
		public bool IsReadOnly
		{
			get { return false; }
		}

		///////////////////////////////////////////////////////////////////////////
		public bool Remove(IMailItem item)
		{
			throw new System.NotSupportedException();
		} // Remove

		#endregion ICollection<IMailItem> Members

		///////////////////////////////////////////////////////////////////////////
		public class Enumerator : IEnumerator<IMailItem>, IDisposable, IEnumerator
		{
			///////////////////////////////////////////////////////////////////////////
			internal Enumerator(MailCollection collection)
			{
				this.collection = collection;
			} // Constructor

			///////////////////////////////////////////////////////////////////////////
			~Enumerator()
			{
				Dispose();
			} // Destructor

			/// <summary>
			/// Starts before the first header; MoveNext advances it before reading.
			/// </summary>
			int position = -1;
			MessageMailItem currentItem = null;
			/// <summary>
			/// A reader kept across items from the same file and replaced when the file changes.
			/// </summary>
			IReader currentReader;

			MailCollection collection = null;

			#region IEnumerator<MailHeader> Members

			///////////////////////////////////////////////////////////////////////////
			public IMailItem Current
			{
				get
				{
					return currentItem;
				}
			} // Current

			///////////////////////////////////////////////////////////////////////////
			public void Dispose()
			{
				if (null != collection)
				{
					// Drops the collection and item references; the null check makes a second call
					// do nothing.
					collection = null;
					currentItem = null;
				}
			} // Dispose

			#endregion IEnumerator<MailHeader> Members

			#region IEnumerator Members

			///////////////////////////////////////////////////////////////////////////
			object IEnumerator.Current
			{
				get
				{
					return currentItem;
				}
			} // Current

			///////////////////////////////////////////////////////////////////////////
			public bool MoveNext()
			{
				position++;
				bool result;

				// Once position passes the last header, it keeps growing on further calls and each
				// call returns false.
				if (position >= collection.headers.Count)
				{
					result = false;
				}
				else
				{
					MailHeader header = collection.headers[position];

					if (null != currentReader)
					{
						// An existing reader is closed and replaced only when this header's file
						// differs from the reader's, so consecutive headers from one file share
						// it. Sorting by File keeps such headers together.
						if (currentReader.FilePath != header.Filename)
						{
							currentReader.Close();
							((IDisposable)currentReader).Dispose();
							currentReader = null;
							currentReader = ReaderFactory.GetReader(header.Filename);
						}
					}

					// A fresh item is created per step; Current returns the same object until the
					// next MoveNext.
					currentItem = new MessageMailItem(header);
					result = true;
				}

				return result;
			} // MoveNext

			///////////////////////////////////////////////////////////////////////////
			public void Reset()
			{
				// Rewinds to before the first header; the reader is left as it is.
				position = -1;
				currentItem = null;
			} // Reset

			#endregion IEnumerator Members

		} // Enumerator

		///////////////////////////////////////////////////////////////////////////
		#region IEnumerable<MailHeader> Members

		///////////////////////////////////////////////////////////////////////////
		public IEnumerator<IMailItem> GetEnumerator()
		{
			// Each call gets its own enumerator with its own position.
			return new Enumerator(this);
		} // GetEnumerator

		#endregion IEnumerable<MailHeader> Members

		///////////////////////////////////////////////////////////////////////////
		#region IEnumerable Members

		///////////////////////////////////////////////////////////////////////////
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(this);
		} // GetEnumerator

		#endregion IEnumerable Members

	} // MailCollection
} // Zaltenor.MV.Detail
