/*
 * Stores the waveform samples for a tightening history row as one blob: a List<WaveData>
 * serialized with BinaryFormatter and GZip-compressed, which Compress produces and Decompress
 * reads back. Decompress accepts only the list, array and element types, through a private binder.
 * A separate counter table keeps a running total of DataNum over all wave rows, kept current by
 * the triggers that CreateTrigger adds. InitCounter must seed the counter row for those triggers
 * to have a row to update, and GetCount reads it, giving 0 when no row exists.
 */
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using FasteningManager.DataContract.Entities;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Compression;

using Microsoft.EntityFrameworkCore;

namespace FasteningManager.Repositories
{
	public class WaveDataRepository : DatabaseRepositoryBase<T_WaveData>,IWaveDataRepository
	{
		public WaveDataRepository() : base() {}
		public bool CheckByTtngId(int ttngId)
		{
			using (DataBaseContext db = new DataBaseContext(ConnectionString))
			{
				return db.T_WaveDatas.Any(x=>x.T_TighteningHistoryId == ttngId);
			}
		}
		public IEnumerable<WaveData> GetByTtngId(int ttngId)
		{
			List<WaveData> waves = new List<WaveData>();
			using (DataBaseContext db = new DataBaseContext(ConnectionString))
			{
				// Only the first matching row's Data is read; with no row or a null blob the empty
				// list is returned.
				var tmpWaves = db.T_WaveDatas.AsNoTracking().Where(x => x.T_TighteningHistoryId == ttngId).Select(x=>x.Data).FirstOrDefault();
				if(tmpWaves != null)
				{
					waves = Decompress(tmpWaves);
				}
				return waves;
			}
		}

		public void CreateTrigger()
		{
			using (DataBaseContext db = new DataBaseContext(ConnectionString))
			{
				var tableName = typeof(T_WaveData).Name;
				var counterName = typeof(T_WaveDataCount).Name;
				var sql = string.Empty;
				// Each inserted row raises the counter by its DataNum, so inserting a row with
				// DataNum 500 adds 500; IF NOT EXISTS makes repeat calls do nothing.
				sql = "CREATE TRIGGER IF NOT EXISTS InsertWaveTrigger AFTER INSERT ON "+tableName+ " FOR EACH ROW BEGIN " +
					 " UPDATE "+counterName+" SET Count = Count + NEW.DataNum; END; ";
				db.Database.ExecuteSqlRaw(sql);
				sql = "CREATE TRIGGER IF NOT EXISTS DeleteWaveTrigger AFTER DELETE ON "+tableName+ " FOR EACH ROW BEGIN " +
					 " UPDATE " + counterName + " SET Count = Count - OLD.DataNum; END; ";
				db.Database.ExecuteSqlRaw(sql);
			}
		}
		public void InitCounter()
		{
			using (DataBaseContext db = new DataBaseContext(ConnectionString))
			{
				// A row is added only when the table is empty; a second row would also be updated
				// by both triggers.
				if (!db.T_WaveDataCounts.Any())
				{
					T_WaveDataCount dataCounter = new T_WaveDataCount {Count = 0 };
					db.T_WaveDataCounts.Add(dataCounter);
					db.SaveChanges();
				}
			}
		}
		public int GetCount()
		{
			using (DataBaseContext db = new DataBaseContext(ConnectionString))
			{
				int count = db.T_WaveDataCounts.AsNoTracking().FirstOrDefault()?.Count ?? 0;
				return count;
			}
		}
		public byte[] Compress(List<WaveData> waves)
		{
			using (var outStream = new MemoryStream())
			{
				// Disposing the GZip stream writes its final bytes, and leaveOpen keeps the memory
				// stream usable so ToArray afterwards returns the complete compressed data.
				using (var tinyStream = new GZipStream(outStream, CompressionMode.Compress, leaveOpen: true))
				{
					BinaryFormatter _bFormatter = new BinaryFormatter();
					_bFormatter.Serialize(tinyStream, waves);
				}
				return outStream.ToArray();
			}	
		}
		public List<WaveData> Decompress(byte[] waves)
		{
            using (var outStream = new MemoryStream(waves))
            {
                using (var tinyStream = new GZipStream(outStream, CompressionMode.Decompress, leaveOpen: true))
                {
                    BinaryFormatter _bFormatter = new BinaryFormatter();
                    _bFormatter.Binder = new WaveDataBinder();
                    // A root object of any allowed type other than List<WaveData> fails this cast
                    // with InvalidCastException.
                    return (List<WaveData>)_bFormatter.Deserialize(tinyStream);
                }
            }
        }

		private sealed class WaveDataBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Type.GetType returns null for a name it cannot resolve, which fails the check
				// below and throws.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				// Compress writes only a list of WaveData (with the array inside it).
				if (type != typeof(List<WaveData>) && type != typeof(WaveData[]) && type != typeof(WaveData))
				{
					throw new SerializationException("Unexpected type in wave data: " + typeName);
				}
				return type;
			}
		}
	}
}
