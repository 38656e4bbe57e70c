/*
 * Builds a beAPILog from separate arguments and passes it to daAPILog.Create, so callers need not
 * fill the object themselves. Any exception becomes a false result, so callers only ever see
 * success or failure.
 */
namespace CoreLibrary.Core.APILog
{
    public class brAPILog
    {
        public static bool Create(int userID, int companyID, string appName, string platform, string methodName, string referenceEntity, string referenceID, string notes, string csvParameters, string ipAddress)
        {
            bool ok = false;

            try
            {
                beAPILog log = new beAPILog();
                log.UserID = userID;
                log.CompanyID = companyID;
                log.APPName = appName;
                log.Platform = platform;
                log.MethodName = methodName;
                log.ReferenceEntity = referenceEntity;
                log.ReferenceID = referenceID;
                log.Notes = notes;
                log.CSVParameters = csvParameters;
                log.IPAddress = ipAddress;

                // ok becomes true only when the insert reports success; a throw while filling the
                // object or saving leaves it false.
                ok = daAPILog.Create(log);
            }
            catch
            {

            }

            return ok;
        }
    }
}
