using System;
using System.Configuration;
using System.IO;
using System.Web.Hosting;

/// <summary>
/// Appends dated lines to the file named by the appSetting "LogFile".
/// </summary>
public class LogWriter
{
    public static void WriteLog(string msg)
    {
        string path = HostingEnvironment.MapPath(ConfigurationManager.AppSettings["LogFile"]);
        File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
    }
}
