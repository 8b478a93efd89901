/*
 * Keeps a set of numbered local receiver slots and a list of receivers found on the network, both
 * exposed as observable collections. Slots live in a repository and are copied into
 * LocalReceiverList by RefreshLocalReceivers. Registering and deleting first call the device over
 * HTTP through the registration repository, then rewrite the slot. The device password is stored
 * AES-encrypted with the master password, salt and IV from the application settings. A network
 * search started by SearchLiveReceiversAsync reports each device through the ReceiverFound event,
 * which the constructor wires to append to LiveReceiverList.
 */
using FasteningManager.Core.Cryptography;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Resources.Config;
using FasteningManager.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace FasteningManager.Services
{
    /// <summary>
    /// 受信器設定サービスクラス
    /// </summary>
    public class RecvSettingService
        : ServiceBase, IRecvSettingService
    {
        #region 非公開フィールド
        /// <summary> 受信器設定リポジトリ </summary>
        private readonly ILocalReceiverRepository recvRepository;
        /// <summary> ライブ受信器設定リポジトリ </summary>
        private readonly ILiveReceiverRepository liveRepository;
        /// <summary> 受信器登録リポジトリ </summary>
        private readonly IReceiverRegistRepository registRepository;
        /// <summary> アプリケーション設定サービス </summary>
        private readonly IAppSettingService appSetService;

        /// <summary> Search Progress </summary>
        private IProgress<int> progress;
        #endregion

        /// <summary>
        /// ローカル受信器一覧プロパティ
        /// </summary>
        public ObservableCollection<ReceiverAllocation> LocalReceiverList { get; }

        /// <summary>
        /// ライブ受信器一覧プロパティ
        /// </summary>
        public ObservableCollection<ReceiverDetail> LiveReceiverList { get; }

        #region コンストラクタ
        /// <summary>
        /// <see cref="RecvSettingService"/>クラスの新しいインスタンスを初期化
        /// </summary>
        /// <param name="recvRepository">受信器設定リポジトリ</param>
        /// <param name="liveRepository">ライブ受信器リポジトリ</param>
        /// <param name="appSetService">アプリケーション設定サービス</param>
        /// <param name="registRepository">受信器登録リポジトリ</param>
        /// <param name="logger">ロガー</param>
        public RecvSettingService(
            ILocalReceiverRepository recvRepository,
            ILiveReceiverRepository liveRepository,
            IAppSettingService appSetService,
            IReceiverRegistRepository registRepository,
            ILogger logger
        )
            : base(logger)
        {
            this.recvRepository = recvRepository;
            this.liveRepository = liveRepository;
            this.appSetService = appSetService;
            this.registRepository = registRepository;
            // The subscription is made once per instance, so every device the live repository
            // reports for the lifetime of this service is appended to LiveReceiverList by the
            // handler at the end of the class.
            this.liveRepository.ReceiverFound += LiveRecvRepository_ReceiverFound;

            // Both lists are created once and exposed through get-only properties, so bound views
            // keep the same instances and see changes only through Clear and Add.
            this.LocalReceiverList = new ObservableCollection<ReceiverAllocation>();
            this.LiveReceiverList = new ObservableCollection<ReceiverDetail>();
        }
        #endregion

        /// <summary>
        /// サービスの初期化
        /// </summary>
        public void Initialize()
        {
            // Ten is the slot count; a repository already holding ten or more rows is left
            // untouched.
            int digit = 10;
            if (this.recvRepository.Count() >= digit)
            {
                return;
            }

            // The index i runs 0 to 9, so the rows get RecvNo 1 through 10 with every other
            // setting left at its default.
            var inits = Enumerable.Range(1, digit)
                .Select((x, i) => new T_RecvSetting
                {
                    RecvNo = i + 1,
                });
            this.recvRepository.AddRange(inits);
        }

        /// <summary>
        /// ローカル受信器一覧の更新
        /// </summary>
        public void RefreshLocalReceivers()
        {
            // The Select is deferred, so the mapping runs while AddRange enumerates it, after the
            // list has been cleared. An address that does not parse, including an empty one,
            // becomes IPAddress.None.
            var recvs = this.recvRepository.GetAll()
                .Select(x => new ReceiverAllocation
                {
                    RecvId = x.RecvNo,
                    Detail = new ReceiverDetail
                    {
                        RecvName = x.RecvName,
                        ModelName = x.RecvModel,
                        Serial = x.RecvSerial,
                        IpAddr = IPAddress.TryParse(x.IpAddr, out var addr) ? addr : IPAddress.None,
                        // The receiver's own page, for the device-setting and monitor views; a slot
                        // without an address has none.
                        Uri = string.IsNullOrEmpty(x.IpAddr) ? null : this.recvRepository.GetWebViewUri(x.RecvNo),
                        UserId = x.UserId,
                    }
                });

            this.LocalReceiverList.Clear();
            this.LocalReceiverList.AddRange(recvs);
        }

        /// <summary>
        /// ローカル受信器の登録
        /// </summary>
        /// <param name="recvNo">受信器番号</param>
        /// <param name="recv">受信機情報</param>
        /// <param name="passwd">パスワード</param>
        public async Task<bool> RegisterLocalReceiver(int recvNo, ReceiverDetail recv, string passwd)
        {
            var isSuccess = true;
            try
            {
                // The JSON keys follow the nested class's property names. The password goes to the
                // device in plain form; only the locally stored copy is encrypted.
                var reqBody = JsonConvert.SerializeObject(new RequestRegistralion
                {
                    ManagerId = this.appSetService.Identifier,
                    UserId = recv.UserId,
                    Password = passwd,
                });
                // The device is addressed by the text form of its IP address, so a detail carrying
                // IPAddress.None would be sent to the address 255.255.255.255.
                var (status, resJson) = await this.registRepository.Register(recv.IpAddr.ToString(), reqBody);
                // Only 201 Created counts as success; any other status, including other 2xx codes,
                // takes the failure branch and leaves the slot unchanged.
                if (status == HttpStatusCode.Created)
                {
                    var res = JsonConvert.DeserializeObject<ResultRegistralion>(resJson);
                    // All three identity fields must be present, because they overwrite the slot's
                    // name, model and serial; the name, model and serial shown in the passed
                    // detail are not used.
                    if (!string.IsNullOrEmpty(res.ModelNumber)
                        && !string.IsNullOrEmpty(res.SerialNumber)
                        && !string.IsNullOrEmpty(res.QualifierName))
                    {
                        // The key comes from the master password and salt, and the IV is fixed in
                        // settings. DeleteLocalReceiver derives the same key and IV, so changing
                        // these settings leaves stored passwords unreadable.
                        var key = AesCrypto.CreateKey(this.appSetService.RecvMasterPasswd, this.appSetService.RecvSalt);
                        var cryptoPasswd = AesCrypto.Encrypt(passwd, this.appSetService.RecvIv, key);

                        // IPAddress.None is stored as an empty string, which RefreshLocalReceivers
                        // reads back as no address and no Uri.
                        this.recvRepository.UpdateByRecvNo(new T_RecvSetting
                        {
                            RecvNo = recvNo,
                            RecvName = res.QualifierName,
                            RecvModel = res.ModelNumber,
                            RecvSerial = res.SerialNumber,
                            IpAddr = recv.IpAddr == IPAddress.None ? string.Empty : recv.IpAddr.ToString(),
                            UserId = recv.UserId,
                            Password = cryptoPasswd,
                        });
                    }
                    else
                    {
                        isSuccess = false;
                        this.LogError($"[登録]受信パラメータ異常 [{status}]:{resJson}", "RegisterLocalReceiver");
                    }
                }
                else
                {
                    isSuccess = false;
                    this.LogError($"[登録]失敗 [{status}]:{resJson}", "RegisterLocalReceiver");
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a refused connection or a response body that does not
                // deserialize, is logged and turned into a false result rather than rethrown.
                isSuccess = false;
                this.LogError($"[登録]失敗", e, "RegisterLocalReceiver");
            }
            return isSuccess;
        }

        /// <summary>
        /// ローカル受信器の更新
        /// </summary>
        /// <param name="recv">受信機情報</param>
        public bool UpdateLocalReceiver(ReceiverDetail recv)
        {
            // The slot is found by serial number, not by RecvNo; if more than one slot holds the
            // serial, only the first returned is changed.
            var recvSetting = this.recvRepository
                .GetByQuery(x => x.RecvSerial == recv.Serial)
                .FirstOrDefault();
            if (recvSetting is null)
            {
                return false;
            }
            // Only model and address are refreshed here; name, user ID and password stay as
            // registered.
            recvSetting.RecvModel = recv.ModelName;
            recvSetting.IpAddr = recv.IpAddr.ToString();
            this.recvRepository.UpdateByRecvNo(recvSetting);

            return true;
        }

        /// <summary>
        /// ローカル受信器の削除
        /// </summary>
        /// <param name="recvNo">削除する受信器番号</param>
        public async Task<bool> DeleteLocalReceiver(int recvNo)
        {
            var isSuccess = true;
            try
            {
                // The stored password is decrypted so the device can check the same credentials it
                // was registered with.
                T_RecvSetting recvSetting = this.recvRepository.GetOneByRecvNo(recvNo);
                var key = AesCrypto.CreateKey(this.appSetService.RecvMasterPasswd, this.appSetService.RecvSalt);
                var password = AesCrypto.Decrypt(recvSetting.Password, this.appSetService.RecvIv, key);
                var reqBody = JsonConvert.SerializeObject(new RequestRegistralion
                {
                    ManagerId = this.appSetService.Identifier,
                    UserId = recvSetting.UserId,
                    Password = password,
                });

                // The stored address string is passed as is.
                var status = await this.registRepository.Delete(recvSetting.IpAddr, reqBody);
                // Only 204 No Content clears the slot; on any other status the slot stays
                // registered and false is returned.
                if (status == HttpStatusCode.NoContent)
                {
                    // An entity carrying only RecvNo is written back, the same reset
                    // DeleteLocalReceiverForce performs.
                    this.recvRepository.UpdateByRecvNo(new T_RecvSetting
                    {
                        RecvNo = recvNo,
                    });
                }
                else
                {
                    isSuccess = false;
                    this.LogError($"[削除]失敗 [{status}]", "DeleteLocalReceiver");
                }
            }
            catch (Exception e)
            {
                isSuccess = false;
                this.LogError($"[削除]失敗", e, "DeleteLocalReceiver");
            }
            return isSuccess;
        }

        /// <summary>
        /// ローカル受信器の強制削除
        /// </summary>
        /// <param name="recvNo">削除する受信器番号</param>
        public void DeleteLocalReceiverForce(int recvNo)
        {
            try
            {
                // Unlike DeleteLocalReceiver, the device is not contacted, so the device may still
                // hold the registration after the slot is cleared.
                this.recvRepository.UpdateByRecvNo(new T_RecvSetting
                {
                    RecvNo = recvNo
                });
            }
            catch (Exception e)
            {
                this.LogError($"[強制削除]失敗", e, "DeleteLocalReceiverForce");
                // Unlike the register and delete methods, failures here are rethrown to the caller
                // after logging instead of being reported as false.
                throw;
            }
        }

        /// <summary>
        /// ライブ受信器一覧のクリア
        /// </summary>
        public void ClearLiveReceivers()
        {
            this.LiveReceiverList.Clear();
        }

        /// <summary>
        /// ライブ受信器の探索
        /// </summary>
        public async Task SearchLiveReceiversAsync(Action<int> onProgressChanged)
        {
            try
            {
                // Progress<T> captures the synchronization context current at construction, so
                // onProgressChanged is posted back to the caller's context, for example the UI
                // thread.
                this.progress = new Progress<int>(onProgressChanged);
                try
                {
                    var tOut = ConfigService.Current["SearchTimeOut"];
                    // The setting is read as whole seconds: "5" gives "0:0:0:5", five seconds.
                    // Because the seconds field accepts only 0 to 59, "60" is rewritten as
                    // "0:1:0", one minute. Anything else that fails to parse, including values
                    // over 59, falls to the catch.
                    this.liveRepository.Timeout = TimeSpan.Parse("0:" + (tOut == "60" ? "1:0" : $"0:{tOut}"));
                }
                catch (Exception e)
                {
                    this.LogWarn($"[探索]開始・Timeout値取得に失敗：{e}", "SearchLiveReceiversAsync");
                    // A missing or unusable timeout setting falls back to three seconds, and the
                    // search still runs.
                    this.liveRepository.Timeout = TimeSpan.FromSeconds(3);
                }
                // LiveReceiverList is not cleared here, so results add to any earlier ones until
                // ClearLiveReceivers is called.
                await this.liveRepository.StartSearchAsync(this.progress);
            }
            catch (Exception e)
            {
                this.LogError($"[探索]失敗", e, "SearchLiveReceiversAsync");
                throw;
            }
        }

        /// <summary>
        /// 検出した受信器をライブ受信機一覧に追加
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">受信機情報</param>
        private void LiveRecvRepository_ReceiverFound(object sender, LiveReceiverInfo e)
        {
            // The found device gets no Uri and an empty user ID, and no check is made for an entry
            // already in the list.
            this.LiveReceiverList.Add(new ReceiverDetail
            {
                RecvName = e.RecvName,
                ModelName = e.ModelName,
                Serial = e.Serial,
                IpAddr = e.IpAddr,
                Uri = null,
                UserId = string.Empty,
            });
        }

        /// <summary>
        /// 登録時のリクエスト
        /// </summary>
        private class RequestRegistralion
        {
            /// <summary>
            /// マネージャーID
            /// </summary>
            public string ManagerId { get; set; }

            /// <summary>
            /// ユーザーID
            /// </summary>
            public string UserId { get; set; }

            /// <summary>
            /// パスワード
            /// </summary>
            public string Password { get; set; }
        }

        /// <summary>
        /// 登録時のレスポンス
        /// </summary>
        private class ResultRegistralion
        {
            /// <summary>
            /// 型式
            /// </summary>
            public string ModelNumber { get; set; }

            /// <summary>
            /// シリアル番号
            /// </summary>
            public string SerialNumber { get; set; }

            /// <summary>
            /// 受信器名称
            /// </summary>
            public string QualifierName { get; set; }
        }
    }
}
