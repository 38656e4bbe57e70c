/*
 * Records exceptions as text blocks appended to Exceptions.txt in the folder given by the
 * Registry's ExceptionPath. Both public Publish overloads wrap the incoming exception's message
 * and source details in a BaseException, differing only in whether additional info is supplied.
 * They pass it to the private Publish, which writes the block when Notify is set and then either
 * throws a fresh Exception or returns. With throwAgain false, every failure, including a failed
 * write, is swallowed.
 */
using System;
using CoreLibrary.Core.General;
using System.IO;

namespace CoreLibrary.Core.Exceptions
{
    public class ExceptionsManager
    {
        private const string FILENAME = "Exceptions.txt";

        public static void Publish(Exception exception, string sourceAssembly, string sourceClassName, string sourceMethodName, int userID, bool throwAgain)
        {
            // Only the message is kept; the original exception's type and stack trace are not
            // passed on.
            BaseException baseException = new BaseException(true, exception.Message, sourceAssembly, sourceClassName, sourceMethodName, userID, "");
            ExceptionsManager.Publish(baseException, throwAgain);
        }

        public static void Publish(Exception exception, string sourceAssembly, string sourceClassName, string sourceMethodName, int userID, string additionalInfo, bool throwAgain)
        {
            BaseException baseException = new BaseException(true, exception.Message, sourceAssembly, sourceClassName, sourceMethodName, userID, additionalInfo, "");
            ExceptionsManager.Publish(baseException, throwAgain);
        }

        private static void Publish(BaseException exception, bool throwAgain)
        {
            try
            {
                if (exception.Notify)
                {
                    StreamWriter sw = null;
                    try
                    {
                        Registry registry = Registry.GetInstance();
                        string path = registry.ExceptionPath + "\\"+ ExceptionsManager.FILENAME;
                        // The true argument opens the file in append mode, so each call adds a
                        // block after earlier ones, and the file is created if it does not exist.
                        sw = new StreamWriter(path, true);
                        string error = "______________________________________________________" + System.Environment.NewLine +
                        "This exception ocurred on : " + DateTime.Now.ToString() + System.Environment.NewLine +
                        "Exception Message     " + exception.ExceptionMessage + System.Environment.NewLine +
                        "Error Code:           " + exception.ErrorCode + System.Environment.NewLine +
                        "User ID:              " + exception.UserID + System.Environment.NewLine +
                        "Source:               " + exception.Source + System.Environment.NewLine +
                        "Source Method:        " + exception.SourceMethodName + System.Environment.NewLine +
                        "Class Name:           " + exception.SourceClassName + System.Environment.NewLine +
                        "Additional Info:      " + exception.AdditionalInfo + System.Environment.NewLine;
                        
                        // this is the error we need to store
                        sw.Write(error);
                    }
                    catch (Exception ex)
                    {
                        // With throwAgain, a write failure is thrown in place of the original
                        // error, and the outer catch passes it on.
                        if (throwAgain)
                            throw ex;
                    }
                    finally
                    {
                        // Closing in finally flushes and releases the file even when the write
                        // fails.
                        if (sw != null)
                            sw.Close();
                    }
                }

                exception.Notify = false;
                
                if (throwAgain)
                {
                    // The new Exception carries only the message text, so callers cannot catch it
                    // by the original exception type.
                    throw new Exception(exception.ExceptionMessage);
                }
                
            }
            catch (Exception ex)
            {
                if (throwAgain)
                    throw ex;
            }
        }

    
    }
}
