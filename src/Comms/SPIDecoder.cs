/*
 * Rebuilds a log stored as fixed-size blocks into decoded entries. The constructor splits the
 * stream into blocks and puts a wrapped ring back in order, and ImportLog scans ahead for a time
 * record and a boot counter to seed the clock state. Each Next call walks the blocks, parses
 * 8-byte headers, decodes values by the type that metadata gives, and returns one LogEntry.
 * Entries that expand into several results wait in pendingObjects, and parse problems wait in
 * conversionErrors until the blocks run out. The clock reference, boot number, last time, user
 * names and last flag values carry from earlier entries to later ones.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Text;

namespace Comms
{
    internal class SPIDecoder
    {
		private int blockSize;
		private int storageMax;
		private int blockCount;
		private byte[][] blocks;
		private int blockNumber;
		private byte currentBlockID;
		private int blockPos;
		private uint lastTime;
		private bool isInsecure;
		private uint configVersion;
		private int bootNumber;
		private string userName1;
		private int entryLength;
		/// <summary>
		/// Wall-clock time at uptime zero; each entry's time is this plus its uptime seconds. Year
		/// 1 means no clock reference has been found yet.
		/// </summary>
		private DateTime timeAtZero = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
		/// <summary>
		/// Indexed by the 4-bit user field of an entry header, so indexes 0 to 15 always fit.
		/// </summary>
		private string[] userNames = new string[16];
		private ObjectMetadata metadata;
		/// <summary>
		/// Last raw value seen per object id, used to find which bits changed since the previous
		/// record.
		/// </summary>
		private Dictionary<uint, uint> FlagValues = new Dictionary<uint, uint>();

        /// <summary>
        /// A zero-length stream is treated as 0x80000 bytes. A blockNumber of -1 with blockPos at
        /// blockSize makes the first Next call see a full block and roll over to block 0, offset 0,
        /// where the block ID check runs.
        /// </summary>
        internal SPIDecoder(ObjectMetadata metadata, Stream input, int blockSize)
        {
			this.blockSize = blockSize;
			storageMax = (int)input.Length;
			if (storageMax == 0) storageMax = 0x80000;
			blockCount = storageMax / blockSize;
			this.metadata = metadata;
			blockNumber = -1;
			blockPos = blockSize;
			entryLength = 0;
			ImportLog(input);
		}

		private Queue<LogEntry> pendingObjects = new Queue<LogEntry>();
		private Queue<string> conversionErrors = new Queue<string>();
		internal class RawEntry
		{
			internal int blockNumber;
			internal int blockPos;
			internal uint oid;
			internal byte uid;
			internal int boot;
			internal uint time;
			internal byte[] data;

			internal RawEntry(int bN, int bP, uint oid, byte uid, int boot, uint time, byte[] data)
			{
				this.oid = oid;
				this.uid = uid;
				this.time = time;
				this.data = data;
				blockNumber = bN;
				blockPos = bP;
				this.boot = boot;
			}
		}

		/// <summary>
		/// Loads blocks until a short read or a block whose first byte is 0xff. Block IDs count
		/// modulo blockCount*2, so when every block is filled the ring has wrapped and is rotated
		/// to put the oldest block first.
		/// </summary>
		internal void ImportLog(Stream input)
		{
			if (input != null)
			{
				List<byte[]> raw_blocks = new List<byte[]>();
				bool foundTime;
				for (int cb = 0; cb < blockCount; cb++)
				{
					byte[] block = new byte[blockSize];
					if (input.Read(block, 0, blockSize) < blockSize) break;
					if (block[0] == 0xff) break;
					raw_blocks.Add(block);
				}
				if (raw_blocks.Count == blockCount)
				{
					// Example with four blocks and IDs 5,6,3,4: the expected ID starts at 4+1=5,
					// blocks 5 and 6 move to the end, and the scan stops at 3, leaving 3,4,5,6.
					byte blockID = (byte)((raw_blocks.Last().First() + 1) % (blockCount * 2));
					for (int cb = 0; cb < raw_blocks.Count; cb++)
					{
						if (raw_blocks.First().First() != blockID) break;
						blockID = (byte)((blockID + 1) % (blockCount * 2));
						raw_blocks.Add(raw_blocks.First());
						raw_blocks.RemoveAt(0);
					}
				}
				blocks = raw_blocks.ToArray();
				// One less than the first ID, so that Next's expected-ID check accepts block 0.
				if (blocks.Length > 0) currentBlockID = (byte)(blocks.First().First() - 1);
				pendingObjects.Clear();
				conversionErrors.Clear();

				foundTime = false;
				// Looks for a time record before the first 0x0020 entry, then for the first 0x0020
				// entry. That entry's leading bytes, zero-padded to four and read low byte first,
				// become the boot number.
				RawEntry time = Scan(0, 1, 0x1F42, 0x0020);
				if(time != null)
				{
					ProcessTime(time);
					foundTime = true;
				}
				RawEntry boot = Scan(0, 1, 0x0020, 0xffff);
				if (boot != null)
				{
					byte[] rb = new byte[4];
					Array.Copy(boot.data, rb, Math.Min(boot.data.Length, rb.Length));
					bootNumber = BitConverter.ToInt32(rb, 0);
					// Without a time record, the boot entry alone sets up timeAtZero; startup
					// suppresses the queued version entry.
					if(!foundTime) ProcessBoot(boot, true);
				}
			}
		}

		/// <summary>
		/// Reads up to six low-byte-first bytes as seconds since 1970, adds the seconds from year 1
		/// to 1970 and scales the sum to ticks. Example: 1,000,000,000 seconds with an uptime of
		/// 100 gives timeAtZero 2001-09-09 01:45:00 UTC. Out-of-range values reset the reference
		/// and return false.
		/// </summary>
		internal bool ProcessTime(RawEntry time)
		{
			byte[] t = new byte[8];
			Array.Copy(time.data, t, Math.Min(time.data.Length, 6));
			UInt64 raw = BitConverter.ToUInt64(t, 0);
			raw += 62135596800;
			raw *= 10000000;
			if ((Int64)raw > DateTime.MinValue.Ticks && (Int64)raw < DateTime.MaxValue.Ticks)
			{

				DateTime dt = new DateTime((Int64)raw, DateTimeKind.Utc);
				timeAtZero = dt - new TimeSpan(time.time * 10000000L);
				return true;
			}
			timeAtZero = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
			return false;
		}

		/// <summary>
		/// For a boot entry with user field 1, the clock comes from the next 0x8002 record before
		/// the following entry with the same id, and the user field is cleared. A time field of
		/// 0x1000000 or more is a packed version, reported as system.version with the previous
		/// uptime. A smaller time field is the uptime itself and sets timeAtZero to 1970. The
		/// resulting uptime is written back into boot.time for the caller.
		/// </summary>
		internal void ProcessBoot(RawEntry boot, bool startup = false)
		{
			uint uptime = 0;
			if (boot.uid == 0x01)
			{
				RawEntry time = Scan(boot.blockNumber, boot.blockPos + 8 + boot.data.Length, 0x8002, boot.oid);
				if (time != null)
				{
					ProcessTime(time);
				}
				else
				{
					timeAtZero = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
				}
				boot.uid = 0;
			}
			else
			{
				uptime = lastTime;
			}
			if (boot.time >= 0x1000000)
			{
				if(!startup)
				{
					KAV.KavElement version = new KAV.KavElement(null, ClockConnectionInfo.NewVersionBreakdown.uint32_to_version(boot.time));
					version.Access = KAV.KavElement.AccessType.ReadOnly;
					pendingObjects.Enqueue(new LogEntry(0, (boot.blockNumber * blockSize) + boot.blockPos, null, timeAtZero, bootNumber, uptime, "system.version", version));
				}
			}
			else
			{
				uptime = boot.time;
				timeAtZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			}
			boot.time = uptime;
		}

		/// <summary>
		/// Walks entry headers from block bN, offset bP, without moving Next's position. A header
		/// is a 2-byte id, a 4-byte time, and a 2-byte word with 4 user bits on top and a 12-bit
		/// length, all low byte first. Returns the first entry with id target whose length is at
		/// most 256 and fits the block, or null on reaching stop or the end of the blocks.
		/// </summary>
		internal RawEntry Scan(int bN, int bP, uint target, uint stop)
		{
			while (true)
			{
				// Fewer than 8 bytes cannot hold a header; offset 1 skips the next block's ID
				// byte.
				if (blockSize - bP < 8)
				{
					bP = 1;
					bN++;
				}
				if (bN >= blocks.Length) return null;
				uint tid = BitConverter.ToUInt16(blocks[bN], bP);
				bP += 2;
				if (tid == 0xffff)
				{
					bN++;
					bP = 1;
					continue;
				}
				// A zero oid is 2 bytes of padding, as in Next().
				if (tid == 0x0000) continue;
				if (tid == stop) return null;
				uint tud = BitConverter.ToUInt32(blocks[bN], bP);
				bP += 4;
				int tle = BitConverter.ToUInt16(blocks[bN], bP);
				bP += 2;
				byte tsb = (byte)(tle >> 12);
				tle &= 0x0fff;
				if (tid == target && tle <= 256 && tle <= blockSize - bP)
				{
					byte[] data = new byte[tle];
					Array.Copy(blocks[bN], bP, data, 0, tle);
					// Subtracting 8 points blockPos back at the header start, the same convention
					// that Next uses.
					return new RawEntry(bN, bP - 8, tid, (byte)tsb, bootNumber, tud, data);
				}
				bP += tle;
			}
		}

		/// <summary>
		/// Builds a time from the clock reference plus upTime seconds. A result before 2000 is
		/// marked invalid and replaced by a sortable value with boot in the high 32 bits and upTime
		/// in the low 32; for example, boot 3 and upTime 50 give 12884901938 ticks.
		/// </summary>
		internal class LogEntry
		{
			internal int offsetInLog;
			internal byte uid;
			internal string userName;
			internal int boot;
			internal uint upTime;
			internal DateTime time;
			internal string key;
			internal bool timeValid;
			internal bool upTimeValid;
			internal KAV.KavElement value;

			internal LogEntry(byte uid, int offsetInLog, string userName, DateTime epocTime, int boot, uint upTime, string key, KAV.KavElement value)
			{
				this.offsetInLog = offsetInLog;
				this.uid = uid;
				this.userName = userName;
				this.key = key;
				this.value = value;
				this.boot = boot;
				this.upTime = upTime;
				if (userName == null) this.userName = "system";
				timeValid = true;
				time = epocTime + new TimeSpan(upTime * 10000000L);
				// CompareTo compares ticks only, so upTimeValid is false exactly when the
				// reference is 1970-01-01 00:00, whatever its Kind.
				upTimeValid = epocTime.CompareTo(new DateTime(1970, 1, 1, 0, 0, 0)) != 0;
				if (time.CompareTo(new DateTime(2000, 1, 1, 0, 0, 0)) < 0)
				{
					timeValid = false;
					// With a 1970 reference, 1000 seconds are taken off uptimes of at least 1000
					// before packing.
					if (!upTimeValid && upTime >= 1000)
					{
						upTime -= 1000;
						this.upTime = upTime;
					}
					upTimeValid = true;

					Int64 raw = boot & Int32.MaxValue;
					raw <<= 32;
					raw |= upTime;
					time = new DateTime(raw, DateTimeKind.Unspecified);
				}
			}
		}

		/// <summary>
		/// Returns queued entries first. Otherwise it advances past the previous entry by
		/// entryLength, so the position only moves at the start of the next call. Returns null once
		/// both the blocks and the queued errors are used up.
		/// </summary>
		internal LogEntry Next()
		{
			if (pendingObjects.Count > 0) return pendingObjects.Dequeue();
			byte sbits;
			ushort oid, tSize;
			uint time;
			byte uid;
			ObjectName objectName;
			KAV.KavElement value;
			while (true)
			{
				objectName = null;
				value = null;

				if (blockNumber >= blocks.Length)
				{
					// After the last block, each parse error comes back as one "error" entry from
					// user "<parse>", and then null.
					if (conversionErrors.Count > 0)
					{
						string err = conversionErrors.Dequeue();
						objectName = new ObjectName("error");
						value = new KAV.KavElement(null, err);
						return new LogEntry(0, (blockNumber * blockSize) + blockPos, "<parse>", DateTime.Now, 0, 0, objectName.Full, value);
					}
					return null;
				}
				if (blockPos == 0)
				{
					byte expected = (byte)((currentBlockID + 1) % (blockCount * 2));
					byte current = blocks[blockNumber][blockPos];
					// A block whose ID does not follow the previous one is reported and skipped
					// whole; blockPos stays 0, so the next block is checked against the same
					// expected ID.
					if (current != expected)
					{
						conversionErrors.Enqueue(string.Format("Unexpected block ID {0}/{1}", current, expected));
						blockNumber++;
						continue;
					}
					currentBlockID = current;
					blockPos++;
				}
				blockPos += entryLength;
				entryLength = 0;
				if (blockSize - blockPos <8)
				{
					blockPos = 0;
					blockNumber++;
					continue;
				}
				int pos = blockPos;
				oid = BitConverter.ToUInt16(blocks[blockNumber], pos);
				pos += 2;

				// 0xffff ends the entries of a block.
				if (oid == 0xffff)
				{
					blockNumber++;
					blockPos = 0;
					continue;
				}
				if (oid == 0x0000)
				{
					blockPos += 2;
					continue;
				}
				time = BitConverter.ToUInt32(blocks[blockNumber], pos);
				pos += 4;
				tSize = BitConverter.ToUInt16(blocks[blockNumber], pos);
				pos += 2;
				sbits = (byte)(tSize >> 12);
				tSize &= 0x0fff;
				// An entry longer than the rest of its block leaves that block unreadable, so
				// parsing resumes at the next block.
				if (tSize > blockSize - pos)
				{
					conversionErrors.Enqueue(string.Format("{0}: Length overrun detected {1}/{2}", oid, tSize, blockSize - pos));
					blockPos = 0;
					blockNumber++;
					continue;
				}

				// The top 3 bits of the id give the sub-device and the low 13 bits the address.
				// Sub-device 4 carries system records: a config version taken from the time field,
				// a clock record passed to ProcessTime, and syslog text. Only syslog yields an
				// entry; the others leave objectName null, so the loop goes on.
				uid = (byte)(oid >> 13);
				ushort tAddr = (ushort)(oid & 0x1fff);
				if (/* if time can be null - eg config version*/uid == 0x04)
				{
					uid = 0;
					switch (tAddr)
					{
						case 0x0000: // config version
							configVersion = time;
							break;
						case 0x0002: // record time
							byte[] tdata = new byte[tSize];
							Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
							ProcessTime(new RawEntry(blockNumber, blockPos, oid, sbits, bootNumber, time, tdata));
							break;
						case 0x0100: // syslog
							byte[] data = new byte[tSize];
							Array.Copy(blocks[blockNumber], pos, data, 0, tSize);
							string report = new string(Encoding.UTF8.GetChars(data));
							objectName = new ObjectName("syslog");
							value = new KAV.KavElement(null, report);
							break;
					}
				}
				else
				{
					// Sub-devices above 4 move down by one to close the gap left by 4: 0xA010 has
					// sub-device 5 and address 0x10, and becomes 0x8010.
					if (uid > 4) uid--;
					oid = (ushort)(tAddr | uid << 13);
					KAV.KavSet metaflags = null;
					// check for special object types
					// first flag special cases
					if (tSize <= 4)
					{
						// Values of up to four bytes are zero-padded and offered to the metadata
						// as flags. All bits count as changed on first sight, and the XOR with the
						// previous value after that. If flags come back, one entry per flag is
						// queued and the value is remembered.
						byte[] tdata = new byte[4];
						Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
						uint value32 = BitConverter.ToUInt32(tdata, 0);
						uint lastValue;
						if (!FlagValues.TryGetValue(oid, out lastValue))
						{
							metaflags = metadata.GetFlagObjects(tAddr, uid, UInt32.MaxValue, value32);
						}
						else
						{
							metaflags = metadata.GetFlagObjects(tAddr, uid, lastValue ^ value32, value32);
						}

						if (metaflags != null)
						{
							FlagValues[oid] = value32;
							foreach (KeyValuePair<string, KAV.KavElement> pair in metaflags)
							{
								// The insecure flag relabels user slot 1 as "insecure"; when the
								// flag clears, the recorded name for slot 1 comes back.
								if (pair.Key == "system.security_policy.flag.insecure")
								{
									isInsecure = pair.Value.Bool;
								}
								if (isInsecure)
								{
									userNames[1] = "insecure";
								}
								else
								{
									userNames[1] = userName1;
								}
								pair.Value.Access = KAV.KavElement.AccessType.ReadOnly;
								pendingObjects.Enqueue(new LogEntry(sbits, (blockNumber * blockSize) + blockPos, userNames[sbits], timeAtZero, bootNumber, time, pair.Key, pair.Value));
							}
							pos += tSize;
							entryLength = pos - blockPos;
							if (pendingObjects.Count > 0) return pendingObjects.Dequeue();
							continue;
						}
					}
					ObjectName name = metadata.GetObjectName(tAddr);
					if(name != null)
					{
						objectName = new ObjectName(name.Full);
					}
					else
					{
						objectName = null;
					}

					ObjectInfo objectInfo;
					if (objectName != null && metadata.TryGetValue(objectName, out objectInfo))
					{
						byte[] tdata;
						switch (objectInfo.BaseType)
						{
							case KAV.KavElement.Base.Null:
								break;
							case KAV.KavElement.Base.Binary:
								// Binary and string values must be under 512 bytes, while the
								// 12-bit length allows up to 4095.
								if(tSize < 512)
								{
									tdata = new byte[tSize];
									Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
									value = new KAV.KavElement(null, tdata);
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}:Binary blob too long {1}", objectName.Full, tSize));
								}
								break;
							case KAV.KavElement.Base.Boolean:
								// Reads the first data byte whatever tSize is.
								value = new KAV.KavElement(null, BitConverter.ToBoolean(blocks[blockNumber], pos));
								break;
							case KAV.KavElement.Base.Integer:
								if(tSize > 0 && tSize <= 4)
								{
									tdata = new byte[4];
									Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
									// A boot counter updates bootNumber and runs ProcessBoot,
									// whose adjusted time and user field replace this entry's own.
									if (objectName.NameOnly == "snmp.engineBoots")
									{
										bootNumber = BitConverter.ToInt32(tdata, 0);
										byte[] tmp = new byte[tSize];
										Array.Copy(blocks[blockNumber], pos, tmp, 0, tSize);
										RawEntry raw = new RawEntry(blockNumber, blockPos, oid, sbits, bootNumber, time, tmp);
										ProcessBoot(raw);
										time = raw.time;
										sbits = raw.uid;
									}
									value = new KAV.KavElement(null, BitConverter.ToInt32(tdata, 0));
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}: Invalid length {1} expecting <=4", objectName.Full, tSize));
								}
								break;
							case KAV.KavElement.Base.Integer64:
								if (tSize > 0 && tSize <= 8)
								{
									tdata = new byte[8];
									Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
									value = new KAV.KavElement(null, BitConverter.ToInt64(tdata, 0));
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}: Invalid length {1} expecting <=8", objectName.Full, tSize));
								}
								break;
							case KAV.KavElement.Base.IPAddress:
								if (tSize > 0 && tSize <= 4)
								{
									tdata = new byte[4];
									Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
									value = new KAV.KavElement(null, new IPAddress(tdata));
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}: Invalid length {1} expecting <=4", objectName.Full, tSize));
								}
								break;
							case KAV.KavElement.Base.String:
								if (tSize < 512)
								{
									value = new KAV.KavElement(null, new string(Encoding.UTF8.GetChars(blocks[blockNumber], pos, tSize)));
									// user.name entries with index 0 to 15 fill the name table;
									// slot 1 is also kept in userName1 so the insecure flag can
									// restore it.
									if (objectName.NameOnly == "user.name" && objectName.ArrayIndex >= 0 && objectName.ArrayIndex < userNames.Length)
									{
										userNames[objectName.ArrayIndex] = value.String;
										if (objectName.ArrayIndex == 1)
										{
											userName1 = value.String;
										}
									}
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}: String too long {1}", objectName.Full, tSize));
								}
								break;
							case KAV.KavElement.Base.Unsigned:
								if (tSize > 0 && tSize <= 4)
								{
									// Sixteen 2-bit fields, indexed by bit pair; pairs with a null
									// name are not reported.
									string[] access = { null, "info", "clock", "io", "network", "notifications", "maintenance", "security", "gps", "ptp", "ntp", "test",null,null,null,"debug" };
									tdata = new byte[4];
									Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
									// Only categories whose two bits changed are queued. Example:
									// previous value 0 and current value 4 give delta 4, which
									// falls in bits 2-3 of pair 1, so group.access.info.<index> is
									// queued with value 1. On first sight every named category is
									// queued.
									if (objectName.NameOnly == "group.access")
									{
										uint v = BitConverter.ToUInt32(tdata, 0);
										uint delta = 0xffffffff;
										uint lastValue;
										if (FlagValues.TryGetValue(oid, out lastValue))
										{
											delta = lastValue ^ v;
										}
										FlagValues[oid] = v;

										for(int bit = 0; bit < 16; bit ++) { 
											if(access[bit] == null) continue;
											if ((delta & (3 << (bit*2))) != 0)
											{
												ObjectName lon = new ObjectName(String.Format("group.access.{0}.{1}", access[bit],objectName.ArrayIndex)); 
												lon.SubDeviceIndex = uid;
												pendingObjects.Enqueue(new LogEntry(sbits, (blockNumber * blockSize) + blockPos, userNames[sbits], timeAtZero, bootNumber, time, lon.Full, new KAV.KavElement(null, v >>( + bit*2)& 3u)));
											}
										}
										pos += tSize;
										entryLength = pos - blockPos;
										if (pendingObjects.Count > 0) return pendingObjects.Dequeue();
										continue;
									}
									value = new KAV.KavElement(null, BitConverter.ToUInt32(tdata, 0));
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}: Invalid length {1} expecting <=4", objectName.Full, tSize));
								}
								break;
							case KAV.KavElement.Base.Unsigned64:
								if(tSize > 0 && tSize <= 8)
								{
									tdata = new byte[8];
									Array.Copy(blocks[blockNumber], pos, tdata, 0, tSize);
									value = new KAV.KavElement(null, BitConverter.ToUInt64(tdata, 0));
								}
								else
								{
									conversionErrors.Enqueue(string.Format("{0}: Invalid length {1} expecting <=8", objectName.Full, tSize));
								}
								break;
						}
					}
				}
				// Unknown addresses and sub-device 4 records other than syslog leave objectName
				// null, so the loop moves on. A known name with no decoded value is still
				// returned, with a null value.
				pos += tSize;
				entryLength = pos - blockPos;
				if (objectName != null) break;
			}
			objectName.SubDeviceIndex = uid;
			// ProcessBoot uses lastTime as the uptime for a later boot entry.
			lastTime = time;
			if (value != null)
			{
				value.Access = KAV.KavElement.AccessType.ReadOnly;
				// The offset counts from the start of the reordered block array.
				return new LogEntry(sbits, (blockNumber * blockSize) + blockPos, userNames[sbits], timeAtZero, bootNumber, time, objectName.Full, value);
			}
			else
			{
				return new LogEntry(sbits, (blockNumber * blockSize) + blockPos,userNames[sbits], timeAtZero, bootNumber, time, objectName.Full, null);
			}
		}
    }
}
