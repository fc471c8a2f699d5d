/*
 * Extends the base highscore entry with the highest level reached and a checksum. Encode appends
 * ";level;checksum" after the base fields. Decode reads these back as fields 3 and 4 and rejects
 * the entry when the stored checksum differs from one recomputed from the decoded values. Network
 * Write and Read carry only the level after the base data, with no checksum.
 */
using System;
using System.Linq;
using System.Text;
using Barrage.GameUtils.Scores;
using Barrage.Global;
using Microsoft.Xna.Framework.Net;

namespace AvatarBump.Scores
{
    class GameHighscore:SimpleHighscore
    {
        uint maxLevel = 0;

        public uint MaxLevel
        {
            get { return maxLevel; }
        }

        public GameHighscore()
            : base()
        {
        }

        public GameHighscore(string gamertag, long score, DateTime when, uint maxLevel, bool IsLocal)
            : base(gamertag, score, when, IsLocal)
        {
            this.maxLevel = maxLevel;
        }

        public override void Encode(StringBuilder sb)
        {
            base.Encode(sb);
            sb.Append(";");
            sb.Append(maxLevel);
            sb.Append(";");
            sb.Append(CheckSum);
        }

        protected long CheckSum
        {
            get
            {
                // Integer arithmetic throughout. Example: Score 1000 and maxLevel 7 give 7000 / 7
                // = 1000 for the first term, which is added to the ticks divided by 13687124537
                // and a quarter of Gamer's hash code.
                return Score * (long)maxLevel / 7 +
                    When.Ticks / 13687124537L +
                    Gamer.GetHashCode() / 4;
            }
        }

        protected override bool Decode(string[] data)
        {
            bool baseResult = base.Decode(data);
            if (!baseResult)
                return false;
            // Fewer than five fields means the level or checksum is missing, so decoding fails.
            if (data.Length < 5)
                return false;
            maxLevel = GameMath.ParseUInt(data[3]);
            long checkSum = GameMath.ParseLong(data[4]);
            // The base fields are decoded first, so CheckSum here uses the decoded score, time and
            // gamer.
            if (checkSum != CheckSum)
                return false;
            return true;
        }

        public override bool Write(PacketWriter wr)
        {
            bool baseResult = base.Write(wr);
            if (!baseResult)
                return false;
            wr.Write(maxLevel);
            return true;
        }

        public override bool Read(PacketReader rd)
        {
            bool baseResult = base.Read(rd);
            if (!baseResult)
                return false;
            maxLevel = rd.ReadUInt32();
            return true;
        }

        public override bool Equals(Highscore other)
        {
            GameHighscore gother = other as GameHighscore;
            if (gother == null)
                return false;
            // Equality requires the other entry to be a GameHighscore with the same level, and the
            // base fields must also be equal.
            return (gother.maxLevel == maxLevel && base.Equals(other));
        }
    }
}
