/*
 * Splits an incoming byte stream into service-port packets. Bytes are added with CollectMaterials,
 * then Product repeatedly cuts complete packets from the front of the buffer. A packet is laid out
 * as channel, length high byte, length low byte, then that many data bytes, then a checksum byte:
 * len+4 bytes in all. A packet whose bytes, summed modulo 256, do not total 255 is still returned
 * but marked Invalid. With HasMark set, each packet's data is split into records delimited by "{"
 * and "};". Otherwise the whole data block is one record. An incomplete tail stays buffered for
 * the next call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Jaltavel.Device {
    #region " ServicePort Data "
    /// <summary>
    /// サービスポートデータ
    /// </summary>
    [Serializable()]
    public class ServicePortData {
        public ServicePortData(byte channel, byte checksum, byte[] data, bool invalid) {
            this.channel = channel;
            this.checksum = checksum;
            this.data = data;
            this.invalid = invalid;
        }
        /// <summary>
        /// The placeholder marks itself invalid, with 0xFF for both channel and checksum.
        /// </summary>
        public ServicePortData() {
            this.channel = (byte)0xFF;
            this.checksum = (byte)0xFF;
            this.data = null;
            this.invalid = true;
        }

        public byte Channel {
            get {
                return this.channel;
            }
        }
        public byte Checksum {
            get {
                return this.checksum;
            }
        }
        public byte[] Data {
            get {
                return this.data;
            }
        }
        public bool Invalid {
            get {
                return this.invalid;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected byte channel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected byte checksum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool invalid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected byte[] data;
    }
    #endregion
    /// <summary>
    /// サービスポートデータを生成するファクトリー。
    /// </summary>
    [Serializable()]
    public sealed class ServicePortDataFactory {
        #region " private data "
        private static readonly byte LOG_START_MARK = (byte)'{';
        private static readonly byte LOG_END_MARK1 = (byte)'}';
        private static readonly byte LOG_END_MARK2 = (byte)';';
        #endregion
        public ServicePortDataFactory(int capacity) {
            this.materials = new List<byte>(capacity);
            this.hasMark = false;
        }
        public ServicePortDataFactory() {
            this.materials = new List<byte>();
            this.hasMark = false;
        }

        /// <summary>
        /// Drops any buffered partial packet. HasMark is unchanged.
        /// </summary>
        public void Clear() {
            this.materials.Clear();
        }
        public void CollectMaterials(byte[] materials) {
            this.materials.AddRange(materials);
        }


        /// <summary>
        /// Keeps cutting packets until the buffer holds no complete one. A mark-mode packet with no
        /// closed record adds nothing to the result but is still removed from the buffer.
        /// </summary>
        public ServicePortData[] Product() {
            ServicePortData[] data = null;
            var list = new List<ServicePortData>();
            while (this.ProductData(out data)) {
                if (data != null && data.Length > 0) {
                    list.AddRange(data);
                }
            }
            return list.ToArray();
        }

        private bool ProductData(out ServicePortData[] data) {
            data = null;

            // Four bytes is the smallest packet: a three-byte header and the checksum, with no
            // data.
            if (materials.Count < 4) {
                return false;
            }

            byte channel = this.materials[0];
            byte dataLength = this.materials[1];
            // The second byte is the high byte. For example, header bytes 0x01 and 0x02 give len =
            // 258.
            ushort len = (ushort)(this.materials[2] + dataLength * 256u);
            int i;
            // The same test as "fewer than len+4 bytes buffered". If it is true, the packet is
            // incomplete and nothing is consumed.
            if(materials.Count - 3 < len + 1) {
                return false;
            }
            byte serverDataChecksum = this.materials[len + 3];
            byte cotempChecksum = 0;
            // The sum includes the checksum byte and wraps at 256. For example, channel 0x01,
            // length 0x00 0x01 and data 0x10 sum to 0x12, so the checksum must be 0xED to reach
            // 255.
            for (i = 0; i < len + 4; ++i) {
                cotempChecksum += this.materials[i];
            }
            bool invalid = (255 !=  cotempChecksum);
            var list = new List<ServicePortData>();
            ServicePortData rslt;
            // In mark mode, each record is the bytes between '{' and "};" inside this packet's data.
            // Scanning stops at the first record that is not closed there.
            if (this.hasMark) {
                int sindex = 3;
                int mdx;
                int eindex;
                byte[] temp;
                for (; sindex < len + 3; ) {
                    // The search is limited to this packet's data region, from sindex up to but
                    // not including len+3, so it never reads into the checksum or into the next
                    // packet.
                    mdx = this.materials.IndexOf(LOG_START_MARK, sindex, len + 3 - sindex);
                    if (mdx == -1) {
                        break;
                    }
                    mdx = mdx + 1;
                    eindex = this.materials.IndexOf(LOG_END_MARK1, mdx, len + 3 - mdx);
                    // A record counts only if its "}" is directly followed by ";" and both lie
                    // inside the data region. Otherwise scanning of this packet stops.
                    if (eindex == -1 || eindex + 1 >= len + 3 || materials[eindex + 1] != LOG_END_MARK2) {
                        break;
                    }
                    // The record excludes both delimiters. For example, data "{ab};{cd};" yields
                    // the records "ab" and "cd".
                    int cnt = eindex - mdx;
                    temp = new byte[cnt];
                    this.materials.CopyTo(mdx, temp, 0, cnt);
                    sindex = eindex + 2;
                    rslt = new ServicePortData(channel, serverDataChecksum, temp, invalid);
                    list.Add(rslt);
                }
            }
            else {
                byte[] temp = new byte[len];
                this.materials.CopyTo(3, temp, 0, len);
                rslt = new ServicePortData(channel, serverDataChecksum, temp, invalid);
                list.Add(rslt);
            }
            data = list.ToArray();
            // The whole packet is removed whether or not any records were taken from it.
            this.materials.RemoveRange(0, len + 4);
            return true;
        }

        /// <summary>
        /// Takes effect on the next packet cut. Packets already produced are not changed.
        /// </summary>
        public bool HasMark {
            get {
                return hasMark;
            }
            set {
                hasMark = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<byte> materials;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool hasMark;
    }
}
