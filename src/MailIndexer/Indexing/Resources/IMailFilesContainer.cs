/*
 * Contract for a holder of mail files that exposes them, walks them with a by-reference cancel
 * flag, and reports its status.
 */
using System;
using System.Collections.Generic;

namespace MailIndexer.Indexing.Resources
{
	public interface IMailFilesContainer
	{
		List<FileResource> AllFiles{get;}
		void ForEachInAllFiles(Action<FileResource> callAction, ref bool cancel);
		MailFilesContainerStatus MailFilesContainerStatus{get;}
	}
}
