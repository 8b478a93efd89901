/*
 * Checks receiver registration and deletion through RecvSettingService against the receiver on the
 * loopback address. Each test builds its own ProgramServices, so every slot starts empty in a new
 * database. Each test then reads the slot row back with Slot to see what RegisterLocalReceiver,
 * DeleteLocalReceiver or DeleteLocalReceiverForce left there.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using FasteningManager.Core.Cryptography;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using Xunit;

namespace FasteningManager.Tests.Receiver
{
    /// <summary>
    /// Registration and deletion of a receiver through RecvSettingService against the stand-in
    /// receiver on 127.0.0.1 (account, name, model and serial from its data file).
    /// </summary>
    [Collection(nameof(ReceiverFixture))]
    public class RecvSettingServiceTests
    {
        /// <summary>
        /// The expected account, name, model and serial come from the receiver's data file, so the
        /// asserts follow whatever that file holds.
        /// </summary>
        private static readonly string User = (string)ReceiverFixture.Data["UserId"], Password = (string)ReceiverFixture.Data["Password"],
            Name = (string)ReceiverFixture.Data["QualifierName"], Model = (string)ReceiverFixture.Data["ModelNumber"], Serial = (string)ReceiverFixture.Data["SerialNumber"];

        private static ReceiverDetail Local() => new ReceiverDetail { IpAddr = IPAddress.Loopback, UserId = User };

        /// <summary>
        /// A new context is opened on every call, so the row is read as stored rather than as a
        /// tracked copy; Single requires exactly one row for the slot number, which a fresh
        /// database already holds.
        /// </summary>
        private static T_RecvSetting Slot(ProgramServices p, int recvNo)
        {
            using var db = p.Db();
            return db.T_RecvSettings.Single(x => x.RecvNo == recvNo);
        }

        [Fact]
        public async Task Register_StoresTheReceiverWithItsPasswordEncrypted_AndDeleteEmptiesTheSlot()
        {
            using var p = new ProgramServices();

            Assert.True(await p.RecvSetting.RegisterLocalReceiver(3, Local(), Password));
            var slot = Slot(p, 3);
            Assert.Equal((Name, Model, Serial, "127.0.0.1", User), (slot.RecvName, slot.RecvModel, slot.RecvSerial, slot.IpAddr, slot.UserId));
            // The password is never stored as given: it decrypts with the AES key made from
            // RecvMasterPasswd and RecvSalt, using RecvIv.
            Assert.NotEqual(Password, slot.Password);
            var key = AesCrypto.CreateKey(p.AppSetting.RecvMasterPasswd, p.AppSetting.RecvSalt);
            Assert.Equal(Password, AesCrypto.Decrypt(slot.Password, p.AppSetting.RecvIv, key));

            Assert.True(await p.RecvSetting.DeleteLocalReceiver(3));
            slot = Slot(p, 3);
            // new string[6] is six nulls, so deletion must clear every stored field of the slot.
            Assert.Equal(new string[6], new[] { slot.RecvName, slot.RecvModel, slot.RecvSerial, slot.IpAddr, slot.UserId, slot.Password });
        }

        [Fact]
        public async Task Register_WithAWrongPassword_IsRefusedAndLeavesTheSlotEmpty()
        {
            using var p = new ProgramServices();

            // A wrong password makes registration return false, and nothing of the receiver is
            // written to the slot.
            Assert.False(await p.RecvSetting.RegisterLocalReceiver(1, Local(), Password + "x"));
            Assert.Null(Slot(p, 1).RecvModel);
        }

        /// <summary>
        /// The receiver refuses the deletion (the stored account no longer matches its own): the
        /// slot stays until the forced delete (what ViewReceiverManager runs after asking) clears it.
        /// </summary>
        [Fact]
        public async Task Delete_RefusedByTheReceiver_KeepsTheSlot_UntilTheForcedDelete()
        {
            using var p = new ProgramServices();
            Assert.True(await p.RecvSetting.RegisterLocalReceiver(1, Local(), Password));
            var slot = Slot(p, 1);
            // Changing the stored account to one the receiver does not know makes it refuse the
            // later deletion.
            slot.UserId = "operator";
            using (var db = p.Db())
            {
                // Update attaches the row read on another context and marks all its columns
                // modified, so SaveChanges writes the new UserId.
                db.Update(slot);
                db.SaveChanges();
            }

            Assert.False(await p.RecvSetting.DeleteLocalReceiver(1));
            Assert.Equal(Serial, Slot(p, 1).RecvSerial);

            // The forced delete clears the slot without the receiver's consent, which the refused
            // delete above could not do.
            p.RecvSetting.DeleteLocalReceiverForce(1);
            Assert.Null(Slot(p, 1).RecvSerial);
        }
    }
}
