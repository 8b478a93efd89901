/*
 * Reads and updates receiver setting rows, each call opening its own database context from the
 * base class's connection string. Rows are found by receiver number or by a model and serial pair.
 */
using System;
using System.Linq;
using FasteningManager.Core;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;

namespace FasteningManager.Repositories
{
    public class LocalReceiverRepository : DatabaseRepositoryBase<T_RecvSetting>, ILocalReceiverRepository
    {
        public T_RecvSetting GetOneByRecvNo(int recvNo)
        {
            // First throws when no row has this number, so GetWebViewUri also throws rather than
            // getting null.
            return new DataBaseContext(this.ConnectionString).T_RecvSettings.First(x => x.RecvNo == recvNo);
        }

        public  T_RecvSetting GetOneByUniqueInfo(string model, string serial)
        {
            // Both model and serial must match; null comes back when no row does.
            return new DataBaseContext(this.ConnectionString).T_RecvSettings.Where(x => x.RecvModel == model).Where(x => x.RecvSerial == serial).FirstOrDefault();
        }

        public Uri GetWebViewUri(int recvNo)
        {
            // The receiver serves its web page on the same host and port as its REST API.
            return new Uri(RestStatics.GetUri(GetOneByRecvNo(recvNo).IpAddr, "/"));
        }

        public void UpdateByRecvNo(T_RecvSetting item)
        {
            using (var db = new DataBaseContext(this.ConnectionString))
            {
                // The row is loaded as tracked, so SaveChanges writes the copied fields; a missing
                // number throws here before anything is written.
                var dest = db.T_RecvSettings.First(x => x.RecvNo == item.RecvNo);
                dest.RecvNo = item.RecvNo;
                dest.RecvName = item.RecvName;
                dest.RecvModel = item.RecvModel;
                dest.RecvSerial = item.RecvSerial;
                dest.IpAddr = item.IpAddr;
                dest.UserId = item.UserId;
                dest.Password = item.Password;
                db.SaveChanges();
            }
        }
    }
}
