/*
 * Stores receiver settings, with lookups by RecvNo or by model plus serial, and builds a web view
 * Uri from a RecvNo.
 */
using System;
using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    public interface ILocalReceiverRepository : IRepository<T_RecvSetting>
    {
        T_RecvSetting GetOneByRecvNo(int recvNo);
        T_RecvSetting GetOneByUniqueInfo(string model, string serial);
        Uri GetWebViewUri(int recvNo);
        void UpdateByRecvNo(T_RecvSetting item);
    }
}
