// Stand-in for the maker's VLabInterface package (ErrorCode and ErrorInfo), which no registry serves.
// It holds only the members that VLabPlatform names.
namespace VLabInterface
{
    /// <summary>
    /// Error codes reported to a caller through ErrorInfo.
    /// </summary>
    public enum ErrorCode
    {
        Unknow,
        Unknown,
        InvalidParam,
        NetworkError,
        NoLogined,
        NoPermission,
        ParamError,
        ParamInvalidArgs,
        ParamMaxNum,
        ParamMaxVersion,
        RequestLanguageFailed,
        RequestParamError,
    }

    /// <summary>
    /// An error code with its message.
    /// </summary>
    public class ErrorInfo
    {
        public ErrorCode Code { get; private set; }

        public string Message { get; private set; }

        public ErrorInfo(ErrorCode code, string message)
        {
            this.Code = code;
            this.Message = message;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", this.Code, this.Message);
        }
    }
}
