// Stand-in for the engine's high score entries: a gamer, a score and a date, with a text encoding
// ("gamer;score;ticks", extended by subclasses) and a packet encoding.
using System;
using System.Globalization;
using System.Text;
using Microsoft.Xna.Framework.Net;

namespace Barrage.GameUtils.Scores
{
    /// <summary>
    /// A gamertag whose hash code is the same in every run, so checksums that use it survive a
    /// restart (string hash codes are randomised per process on this runtime).
    /// </summary>
    public struct GamerTag
    {
        private readonly string name;

        public GamerTag(string name) { this.name = name ?? ""; }

        public static implicit operator string(GamerTag tag) { return tag.name ?? ""; }

        public override string ToString() { return this; }

        public override int GetHashCode()
        {
            int hash = 5381;
            foreach (char c in (string)this)
                hash = unchecked(hash * 33 + c);
            return hash;
        }

        public override bool Equals(object other) { return other is GamerTag && (string)(GamerTag)other == (string)this; }
    }

    public abstract class Highscore
    {
        public abstract bool Equals(Highscore other);
        public abstract bool Write(PacketWriter writer);
        public abstract bool Read(PacketReader reader);
    }

    public class SimpleHighscore : Highscore
    {
        public SimpleHighscore() { }

        public SimpleHighscore(string gamertag, long score, DateTime when, bool isLocal)
        {
            Gamer = new GamerTag(gamertag);
            Score = score;
            When = when;
            IsLocal = isLocal;
        }

        public GamerTag Gamer { get; private set; }
        public long Score { get; private set; }
        public DateTime When { get; private set; }
        public bool IsLocal { get; private set; }

        public virtual void Encode(StringBuilder sb)
        {
            sb.Append(((string)Gamer).Replace(";", ""));
            sb.Append(";");
            sb.Append(Score.ToString(CultureInfo.InvariantCulture));
            sb.Append(";");
            sb.Append(When.Ticks.ToString(CultureInfo.InvariantCulture));
        }

        protected virtual bool Decode(string[] data)
        {
            long score, ticks;
            if (data.Length < 3
                || !long.TryParse(data[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out score)
                || !long.TryParse(data[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
                || ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks)
                return false;
            Gamer = new GamerTag(data[0]);
            Score = score;
            When = new DateTime(ticks);
            IsLocal = true;
            return true;
        }

        internal bool Decode(string line)
        {
            return Decode(line.Split(';'));
        }

        public override bool Equals(Highscore other)
        {
            SimpleHighscore simple = other as SimpleHighscore;
            return simple != null && (string)simple.Gamer == (string)Gamer && simple.Score == Score && simple.When == When;
        }

        public override bool Write(PacketWriter writer)
        {
            writer.Write((string)Gamer);
            writer.Write(Score);
            writer.Write(When.Ticks);
            return true;
        }

        public override bool Read(PacketReader reader)
        {
            Gamer = new GamerTag(reader.ReadString());
            Score = reader.ReadInt64();
            When = new DateTime(reader.ReadInt64());
            IsLocal = false;
            return true;
        }
    }
}
