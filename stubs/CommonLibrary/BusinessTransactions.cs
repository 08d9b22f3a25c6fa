// Stand-in for the framework's business transaction context and its request infos.
using System;
using System.IO;
using Fenlalio.CommonLibrary.SOA;

namespace Fenlalio.CommonLibrary.BusinessTransactions
{
    public class BusinessTransaction : IDisposable
    {
        private static BusinessTransaction currentContext;
        private BusinessTransaction previousContext;

        public BusinessTransaction(string transactionType, ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
        {
            TransactionType = transactionType;
            ApplicationInfo = applicationInfo;
            SessionInfo = sessionInfo;
            ProcessInfo = processInfo;
            previousContext = currentContext;
            currentContext = this;
        }

        /// <summary>A transaction that runs within the parent's application, session and process.</summary>
        protected BusinessTransaction(string transactionType, BusinessTransaction parent)
            : this(transactionType, parent.ApplicationInfo, parent.SessionInfo, parent.ProcessInfo)
        {
            Console = parent.Console;
        }

        /// <summary>The innermost transaction that is open.</summary>
        public static BusinessTransaction CurrentContext
        {
            get { return currentContext; }
        }

        public string TransactionType { get; private set; }

        public ApplicationInfo ApplicationInfo { get; private set; }

        public SessionInfo SessionInfo { get; private set; }

        public ProcessInfo ProcessInfo { get; private set; }

        public TextWriter Console { get; set; }

        public void Fault(Exception exception, string message)
        {
            (Console ?? System.Console.Out).WriteLine("{0} [{1}] {2}", message, TransactionType, exception.Message);
        }

        public virtual void Dispose()
        {
            if (currentContext == this) currentContext = previousContext;
        }
    }

    public class ApplicationInfo
    {
        public ApplicationInfo()
        {
        }

        public ApplicationInfo(RequestMessageInfo messageInfo)
        {
            ClientApplicationName = messageInfo.ApplicationName;
            ClientApplicationDateTime = DateTime.UtcNow;
        }

        public string ClientApplicationName { get; set; }

        public DateTime ClientApplicationDateTime { get; set; }
    }

    public class SessionInfo
    {
        public SessionInfo()
        {
        }

        public SessionInfo(RequestMessageInfo messageInfo)
        {
            ResponsibleUser = messageInfo.UserCode;
            LoggedCompanyCode = messageInfo.CompanyCode;
        }

        public string ResponsibleUser { get; set; }

        public string LoggedCompanyCode { get; set; }
    }

    public class ProcessInfo
    {
        public ProcessInfo()
        {
        }

        public ProcessInfo(RequestMessageInfo messageInfo)
        {
        }
    }
}

namespace Fenlalio.CommonLibrary.SOA
{
    public class RequestMessageInfo
    {
        public string ApplicationName { get; set; }

        public string CompanyCode { get; set; }

        public string UserCode { get; set; }
    }
}
