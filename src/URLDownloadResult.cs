/*
 * Public fields for one URL download's outcome: error info, HTML, status code, timing and redirect
 * details.
 */
namespace spam_finder
{

    public class URLDownloadResult
    {
        public bool error;
        public string html;
        public string httpCode;
        public string errorType;
        public string details;
        public double downloadTime;
        public string directedTo;
        public string URLBeforeRedirect;
    }

}
