/*
 * Creates a single settings row on first launch, filled with randomly generated values and an
 * encrypted identifier, and on later launches decrypts that identifier back into memory.
 * Initialize picks the path by checking whether the repository holds any row, and sets Identifier
 * on both paths. The four other properties read columns of the first stored row on every access,
 * with no caching. Initialize must therefore run before any of them is used.
 */
using System;
using System.Linq;
using FasteningManager.Core.Cryptography;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Services
{
    /// <summary>
    /// アプリ設定サービス
    /// </summary>
    public class AppSettingService : ServiceBase, IAppSettingService
    {
        private readonly IAppSettingRepository appSetRepository;

        /// <summary>
        /// Null until Initialize runs. Both branches then set it to the string form of the same
        /// GUID, so callers see one stable value across launches.
        /// </summary>
        public string Identifier { get; private set; }
        /// <summary>
        /// Each of these properties queries the repository on every read and returns one column of
        /// the first row, so it expects the row Initialize stores.
        /// </summary>
        public string FasteningSalt => GetFasteningSalt();
        public string RecvIv => GetRecvIv();
        public string RecvMasterPasswd => GetRecvMasterPasswd();
        public string RecvSalt => GetRecvSalt();

        public AppSettingService(IAppSettingRepository appSetRepository, ILogger logger) : base(logger)
        {
            this.appSetRepository = appSetRepository;
        }

        /// <summary>
        /// 初回起動チェック
        /// </summary>
        /// <returns></returns>
        private bool CheckFirstLaunch()
        {
            var ret = true;

            // Any row at all counts as an existing setup, so only an empty table returns true.
            if (appSetRepository.GetAll().Any())
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// アプリ設定サービスの初期化処理
        /// </summary>
        public void Initialize()
        {
            // 初回起動時の場合
            if (CheckFirstLaunch())
            {
                LogInfo("[設定]集約管理ソフト情報", nameof(Initialize));

                // 初期値作成
                var info = new T_AppSetting()
                {
                    Identifier = String.Empty,
                    ColA = Guid.NewGuid().ToByteArray().ToBase64Encord(),    // 集約ソフト用salt
                    ColB = AesCrypto.CreateIv(),     // 集約ソフト用IV
                    ColC = Guid.NewGuid().ToString(),   // 集約ソフト用マスタパスワード
                    ColD = Guid.NewGuid().ToByteArray().ToBase64Encord()    // 集約ソフト用salt
                };

                // 識別子作成
                var key = AesCrypto.CreateKey(info.ColC, info.ColD);
                // The plain identifier lives only in memory. The stored form is the Base64 of its
                // 16 GUID bytes, encrypted with ColB as the IV and a key built from ColC and ColD,
                // both generated just above.
                var identifier = Guid.NewGuid();
                Identifier = identifier.ToString();
                info.Identifier = AesCrypto.Encrypt(identifier.ToByteArray().ToBase64Encord(), info.ColB, key);

                // 初期値をDB登録
                appSetRepository.Add(info);
            }
            // 初回起動時でない場合
            else
            {
                var setting = appSetRepository.GetAll().FirstOrDefault();

                // 集約ソフト識別子取得
                var key = AesCrypto.CreateKey(setting.ColC, setting.ColD);
                // Reverses the first-launch steps in order: decrypt with the same IV and key
                // inputs, decode the Base64 back to 16 bytes, then rebuild the Guid.
                // Guid.ToByteArray and new Guid(byte[]) are inverses, so the string matches what
                // the first launch produced.
                var base64 = AesCrypto.Decrypt(setting.Identifier, setting.ColB, key);
                var identBytes = Convert.FromBase64String(base64);
                var identifier = new Guid(identBytes);
                Identifier = identifier.ToString();
            }
        }

        /// <summary>
        /// DB登録されている締結集約用Saltを取得
        /// </summary>
        /// <returns>DB登録されている締結集約用Salt</returns>
        private string GetFasteningSalt()
        {
            var id = appSetRepository.GetAll().FirstOrDefault();
            return id.ColA;
        }

        /// <summary>
        /// DB登録されている受信集約用初期化ベクトル取得
        /// </summary>
        /// <returns></returns>
        private string GetRecvIv()
        {
            var id = appSetRepository.GetAll().FirstOrDefault();
            return id.ColB;
        }

        /// <summary>
        /// DB登録されている受信集約用マスタパスワード取得
        /// </summary>
        /// <returns>DB登録されているマスタパスワード</returns>
        private string GetRecvMasterPasswd()
        {
            var id = appSetRepository.GetAll().FirstOrDefault();
            return id.ColC;
        }

        /// <summary>
        /// DB登録されている受信集約用Salt取得
        /// </summary>
        /// <returns>DB登録されているSalt</returns>
        private string GetRecvSalt()
        {
            var id = appSetRepository.GetAll().FirstOrDefault();
            return id.ColD;
        }
    }
}
