/*
 * Singleton that picks an update rule for each module code and answers whether a local copy needs
 * updating. On the first query it loads a JSON config, by default Config/VersionCompareConfig.json
 * under the application base directory. When that config is enabled, it registers one strategy
 * object for each listed code. Codes without an entry use the larger-version strategy.
 * Initialization runs once: bInit is set even after a failure, so a bad config is not retried.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// 版本比较管理器
    /// </summary>
    public class VersionCompareManager : Single.Singleton<VersionCompareManager>
    {
        /// <summary>
        /// Becomes true once Initialize finishes, whether or not loading succeeded. Both public
        /// queries call Initialize while it is still false.
        /// </summary>
        private bool bInit;

        #region query

        public bool CalculateNeedUpdate(string code, string localVersion, string localReleaseNumber, string remoteVersion, string remoteReleaseNumber)
        {
            if (!bInit)
            {
                Initialize();
            }

            IVersionCompareStategy compareStrategy;
            // _Strategies stays null until the first Add, so this check covers the case where
            // nothing was registered.
            if (_Strategies != null && _Strategies.TryGetValue(code, out compareStrategy))
            {
                return compareStrategy.IsNeedUpdate(localVersion, localReleaseNumber, remoteVersion, remoteReleaseNumber);
            }

            return _defaultStrategy.IsNeedUpdate(localVersion, localReleaseNumber, remoteVersion, remoteReleaseNumber);
        }

        #endregion

        #region initialize

        /// <summary>
        /// 配置文件路径为空时，读取默认配置，如果读取失败则使用较大版本更新策略
        /// </summary>
        /// <param name="cfgPath"></param>
        internal void Initialize(string cfgPath = "")
        {
            if (!bInit)
            {
                try
                {
                    // An empty path means the default file under the application base directory. A
                    // path that does not exist is skipped silently, and then only the default
                    // strategy applies.
                    if (string.IsNullOrEmpty(cfgPath))
                    {
                        cfgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config/VersionCompareConfig.json");
                    }
                    if (File.Exists(cfgPath))
                    {
                        string cfgContent = FileReader.ReadStringFromFile(cfgPath);
                        this._VersionCompareConfig = JsonConvert.DeserializeObject<VersionCompareConfig>(cfgContent);
                        this.InitAllData();
                    }
                }
                catch (Exception e)
                {
                    LogUtility.LogError("[VersionCompareConfig] Initialize exception: {0}\r\n{1}", e.Message, e.StackTrace);
                }

                // Reached even after an exception, so a failing config is logged once and never
                // reloaded.
                this.bInit = true;
            }
        }

        /// <summary>
        /// Returns true only for codes with a registered strategy. Otherwise Strategy is set to the
        /// default's kind, UseLarge, and false is returned, so callers can tell a configured code
        /// from the default.
        /// </summary>
        public bool GetConfigedStrategyByCode(string code, out EVersionCompareStrategy Strategy)
        {
            if (!bInit)
            {
                Initialize();
            }

            IVersionCompareStategy compareStrategy;
            if (this._Strategies != null && this._Strategies.TryGetValue(code, out compareStrategy))
            {
                Strategy = compareStrategy.Strategy;
                return true;
            }

            Strategy = this._defaultStrategy.Strategy;
            return false;
        }

        #endregion

        #region data

        private VersionCompareConfig _VersionCompareConfig;

        private Dictionary<string, IVersionCompareStategy> _Strategies;

        /// <summary>
        /// A single shared instance serves every code that is not in _Strategies.
        /// </summary>
        private IVersionCompareStategy _defaultStrategy = new UseLargeVersionStrategy();

        internal void InitAllData()
        {
            // Nothing is registered when the config is null, disabled or has no entries. A null
            // UpdateConfig list makes Count throw, and Initialize catches and logs that exception.
            if (_VersionCompareConfig == null || !_VersionCompareConfig.Enable || _VersionCompareConfig.UpdateConfig.Count <= 0) return;

            foreach (VersionCompareConifgEntity entity in this._VersionCompareConfig.UpdateConfig)
            {
                // The config stores strategies as integers and matches them against the enum's
                // values. For example, an entry equal to (int)EVersionCompareStrategy.UseRemote
                // registers a UseRemoteVersionStrategy for its code.
                switch (entity.Strategy)
                {
                    case (int)EVersionCompareStrategy.NoUpdate:
                        Add(entity.Code, EVersionCompareStrategy.NoUpdate);
                        break;
                    case (int)EVersionCompareStrategy.UseLarge:
                        Add(entity.Code, EVersionCompareStrategy.UseLarge);
                        break;
                    case (int)EVersionCompareStrategy.UseRemote:
                        Add(entity.Code, EVersionCompareStrategy.UseRemote);
                        break;
                    default:
                        // An unknown value throws and ends the loop. Entries before it stay
                        // registered and later ones are dropped, because Initialize only logs the
                        // exception.
                        throw new ArgumentException(string.Format("[VersionCompareManager] Strategy not support, Code:{0},Strategy:{1}", entity.Code, entity.Strategy));
                }
            }
        }

        /// <summary>
        /// Creates a fresh strategy instance for each code and overwrites any existing mapping, so
        /// a code listed twice keeps its last entry.
        /// </summary>
        internal void Add(string code, EVersionCompareStrategy strategyType)
        {
            IVersionCompareStategy strategy = null;
            switch (strategyType)
            {
                case EVersionCompareStrategy.NoUpdate:
                    strategy = new NoUpdateStragety();
                    break;
                case EVersionCompareStrategy.UseLarge:
                    strategy = new UseLargeVersionStrategy();
                    break;
                case EVersionCompareStrategy.UseRemote:
                    strategy = new UseRemoteVersionStrategy();
                    break;
                default:
                    throw new ArgumentException("[VersionCompareManager] Stategy invalid");
            }

            if (this._Strategies == null)
            {
                this._Strategies = new Dictionary<string, IVersionCompareStategy>();
            }
            if (this._Strategies.ContainsKey(code))
            {
                this._Strategies[code] = strategy;
            }
            else
            {
                this._Strategies.Add(code, strategy);
            }
        }

        #endregion

        #region json object

        /// <summary>
        /// Root of the config JSON: an enable flag and the list of code-to-strategy entries.
        /// </summary>
        private class VersionCompareConfig
        {
            [JsonProperty("updateConfig")]
            public List<VersionCompareConifgEntity> UpdateConfig { get; internal set; }

            [JsonProperty("enable")]
            public bool Enable { get; internal set; }
        }

        /// <summary>
        /// One config entry. Strategy holds the integer form of EVersionCompareStrategy, and Code
        /// is the case-sensitive key used in lookups.
        /// </summary>
        private class VersionCompareConifgEntity
        {
            [JsonProperty("code")]
            public string Code { get; internal set; }

            [JsonProperty("strategy")]
            public int Strategy { get; internal set; }
        }

        #endregion
    }

}
