/*
 * Maintains a fixed grid of sequence-number rows, one for each receive number and tool, and resets
 * the three counters of one receive number on request. Initialize seeds the grid, and Clear then
 * works on the rows it created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Services
{
    /// <summary>
    /// 収集済みシーケンス番号管理サービス
    /// </summary>
    public class CollectSequenceManagerService : ServiceBase, ICollectSequenceManagerService
    {
        private readonly ICollectSequenceRepository seqRepository;

        public CollectSequenceManagerService(ICollectSequenceRepository seqRepository, ILogger logger) : base(logger)
        {
            this.seqRepository = seqRepository;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            var num = 10;           // 工具毎に管理する受信番号数
            var toolCnt = 9;        // 工具数

            // 10 receive numbers times 9 tools gives 90 rows. A count of 90 or more skips seeding.
            if (seqRepository.Count() >= num * toolCnt)
            {
                return;
            }

            // 受信番号・工具毎のシーケンス一覧作成
            var seqs = Enumerable.Range(1, num).SelectMany((x, i) => 
            {
                return Enumerable.Range(0, toolCnt).Select((y, j) => 
                {
                    return new T_CollectSequence()
                    {
                        RecvNo = i + 1,
                        ToolNo = j
                    };
                });
            })
            .OrderBy(x => x.RecvNo)
            .ThenBy(x => x.ToolNo);

            // DBに登録
            seqRepository.AddRange(seqs);
        }

        /// <summary>
        /// 管理している受信番号のシーケンス番号を0クリア
        /// </summary>
        /// <param name="recvNo">受信番号</param>
        public void Clear(int recvNo)
        {
            // シーケンス番号取得、書き込み
            var seqs = seqRepository.GetByQuery(x => x.RecvNo == recvNo);
            // Each tool row of the receive number is zeroed and updated separately. A receive
            // number with no rows changes nothing.
            foreach (var seq in seqs)
            {
                seq.TtngSeqNo = 0;
                seq.LogSeqNo = 0;
                seq.LogStatsSeqNo = 0;
                seqRepository.Update(seq);
            }
        }
    }
}
