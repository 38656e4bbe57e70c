/*
 * Plain data holder for one API log entry; its strings start empty, and daAPILog.Create sends each
 * field as one stored procedure parameter.
 */
namespace CoreLibrary.Core.APILog
{
    public class beAPILog
    {
        public int UserID;
        public int CompanyID;
        public string APPName = "";
        public string Platform = "";
        public string MethodName = "";
        public string ReferenceEntity = "";
        public string ReferenceID = "";
        public string Notes = "";
        public string CSVParameters = "";
        public string IPAddress = "";


    }
}
