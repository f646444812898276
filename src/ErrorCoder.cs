/*
 * Maps a numeric server status code onto the ErrorCode enum through a single switch; the mapping
 * keeps no state and has no side effects.
 */
using VLabInterface;

namespace VLabPlatform
{
    public sealed class ErrorCoder
    {
        public static ErrorCode ResolveErrorCode(int code)
        {
            // This is the default for every code that no case matches, so 500 or 0 both come back
            // as Unknown, the same result as -1.
            ErrorCode errorCode = ErrorCode.Unknown;

            switch (code)
            {
                case -1://未知错误
                    errorCode = ErrorCode.Unknown;
                    break;
                case 100://无权限
                    errorCode = ErrorCode.NoPermission;
                    break;
                case 200://参数错误
                    errorCode = ErrorCode.ParamError;
                    break;
                case 201:
                    errorCode = ErrorCode.ParamInvalidArgs;
                    break;
                case 202:
                    errorCode = ErrorCode.ParamMaxNum;
                    break;
                case 203:
                    errorCode = ErrorCode.ParamMaxVersion;
                    break;
                case 300://未登陆
                    errorCode = ErrorCode.NoLogined;
                    break;
                // Codes 400, 401 and 402 share one branch, and each traces to NetworkError with no
                // finer distinction kept.
                case 400:
                case 401:
                case 402:
                    errorCode = ErrorCode.NetworkError;
                    break;
            }

            return errorCode;
        }
    }
}
