/*
 * Tests VLabPlatformFactory.CreateCore. They check which core class each platform and mode yields,
 * that a null requester or a null config yields null, and that bad arguments and unanswered
 * requests reach the error callback. The error callbacks are checked right after the calls return,
 * so these tests rely on those errors being reported before each call returns.
 */
using System.Collections.Generic;
using VLabInterface;
using VLabPlatform;
using WebRequestMRCore;
using Xunit;

namespace VLabPlatform.Tests
{
    public class FactoryTests
    {
        /// <summary>
        /// Module101 is checked in Online and Local mode only; both modes must give the same core
        /// class.
        /// </summary>
        [Theory]
        [InlineData(ServicePlatform.SDP101, RunTimeMode.Online, "NewModuleManager")]
        [InlineData(ServicePlatform.SDP101, RunTimeMode.Offline, "OfflineModuleMgr")]
        [InlineData(ServicePlatform.SDP101, RunTimeMode.Local, "LocalModuleManager")]
        [InlineData(ServicePlatform.Module101, RunTimeMode.Online, "OldModuleManager")]
        [InlineData(ServicePlatform.Module101, RunTimeMode.Local, "OldModuleManager")]
        public void CreateCoreGivesTheCoreOfThePlatformAndMode(ServicePlatform platform, RunTimeMode mode, string coreName)
        {
            TestFolder folder = new TestFolder("http://127.0.0.1:1");
            IVLabPlatformCore core = folder.CreateCore(platform, mode);
            Assert.Equal(coreName, core.GetType().Name);
        }

        [Fact]
        public void CreateCoreGivesNullForANullRequesterOrConfig()
        {
            TestFolder folder = new TestFolder("http://127.0.0.1:1");
            PlatCoreConfig config = new PlatCoreConfig(folder.ServiceCfgPath, folder.ResourcePath, null, null);
            Assert.Null(VLabPlatformFactory.CreateCore(null, config));
            Assert.Null(VLabPlatformFactory.CreateCore(new WebRquestMrCore(), null));
        }

        [Fact]
        public void EmptyCodeListsReachErrorCallbackWithRequestParamError()
        {
            IVLabPlatformCore core = new TestFolder("http://127.0.0.1:1").CreateCore();
            List<ErrorInfo> errors = new List<ErrorInfo>();
            // An empty code list must be rejected without any answer. Two rejected calls must
            // therefore leave exactly two errors and never reach the answer callback.
            core.RequestDrugsByCodes(new List<string>(), 5, 0, (ok, list) => Assert.Fail("no answer expected"), errors.Add);
            core.RequestClassifyEquipments(new List<string>(), 5, 0, (ok, list) => Assert.Fail("no answer expected"), errors.Add);
            Assert.Equal(2, errors.Count);
            Assert.All(errors, e => Assert.Equal(ErrorCode.RequestParamError, e.Code));
        }

        [Fact]
        public void NoAnswerReachesErrorCallbackWithErrorCodersCode()
        {
            IVLabPlatformCore core = new TestFolder("http://127.0.0.1:" + TestFolder.FreePort()).CreateCore();
            ErrorInfo error = null;
            core.RequestAllEquipments(null, null, 5, 0, (ok, list) => Assert.Fail("no answer expected"), e => error = e);
            Assert.NotNull(error);
            // The expected code is whatever ErrorCoder maps -1 to. WebRquestMrCore passes -1 to
            // its error callback when the request throws, for example when nothing answers on the
            // port.
            Assert.Equal(ErrorCoder.ResolveErrorCode(-1), error.Code);
        }
    }
}
