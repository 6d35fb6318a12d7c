/*
 * Crash report texts, public static fields and thus replaceable at runtime for other languages.
 */
namespace Zaltenor.Forms
{
	public static partial class Localizer
	{
		public static string CrErr_ViewReport = @"View report";
		public static string CrErr_SendReport = @"Send report to support";

		public static string CrErr_UnhandledException = @"Unhandled error has occurred during program execution!";
		public static string CrErr_LogReportCaption = @"Log report";
	}
}
