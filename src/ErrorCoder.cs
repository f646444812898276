using VLabInterface;

namespace VLabPlatform
{
    public sealed class ErrorCoder
    {
        /// <summary>
        /// Maps server codes to client codes; any code not listed, e.g. 500, becomes Unknown.
        /// </summary>
        public static ErrorCode ResolveErrorCode(int code)
        {
            ErrorCode reskitStateCode = ErrorCode.Unknown;

            switch (code)
            {
                case -1://未知错误
                    reskitStateCode = ErrorCode.Unknown;
                    break;
                case 100://无权限
                    reskitStateCode = ErrorCode.NoPermission;
                    break;
                case 200://参数错误
                    reskitStateCode = ErrorCode.ParamError;
                    break;
                case 201:
                    reskitStateCode = ErrorCode.ParamInvalidArgs;
                    break;
                case 202:
                    reskitStateCode = ErrorCode.ParamMaxNum;
                    break;
                case 203:
                    reskitStateCode = ErrorCode.ParamMaxVersion;
                    break;
                case 300://未登陆
                    reskitStateCode = ErrorCode.NoLogined;
                    break;
                // All three codes map to one network error.
                case 400:
                case 401:
                case 402:
                    reskitStateCode = ErrorCode.NetworkError;
                    break;
            }

            return reskitStateCode;
        }
    }
}
