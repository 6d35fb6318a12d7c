/*
 * Plain progress payloads; OpenFolder.Run sends an EnumerationTotalObtainedData carrying its
 * TotalEmails before enumerating.
 */
namespace Zaltenor.MV.Jobs {

  public class LimittedMailEnumerationProgressData {
    int _mailEnumerated = 0;
    public int EnumeratedCount {
      get { return _mailEnumerated; }
      set { _mailEnumerated = value; }
    }
  }

  public class EnumerationTotalObtainedData {

    int _totalEmails = 0;

    public int TotalEmails {
      get { return _totalEmails; }
      set { _totalEmails = value; }
    }

  }

}
