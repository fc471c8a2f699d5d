using System;
using System.Linq;
using Barrage.Language;
using Barrage.Global;

namespace AvatarBump.Logic.Mode.Versus.VersusModes
{
    /// <summary>
    /// Logica do modo Tag
    /// </summary>
    class TagVersusMode : VersusGameModeData
    {
        /// <summary>
        /// Delegate para passar uma Tag para outro pote
        /// </summary>
        public delegate void PassTagHandler(Pot newTag);

        /// <summary>
        /// Evento para passar uma Tag para outro pote
        /// </summary>
        public event PassTagHandler OnPassTag;      //Tag para passar uma tag para outro pote

        /// <summary>
        /// Starts null. StageLoaded assigns a random pot, and from then on a collision moves the
        /// tag.
        /// </summary>
        Pot currentTagPot;                          //Pote que detém a tag

        /// <summary>
        /// Starting at -250 lets the first collision at time 0 pass the tag, because 0 &gt; -250 +
        /// 250 is false only when the time is exactly 0. So the first pass can happen from time 1
        /// on.
        /// </summary>
        long lastPass = -250;                       //Evitar que a tag passe muito rápido

        /// <summary>
        /// Construtor da classe de lógica do modo Tag
        /// </summary>
        public TagVersusMode(VersusGameData data)
            : base(data)
        {
            // Scores are stored in milliseconds, and ScoreToString shows them as seconds.
            data.Scores.ScoreToStringFunc = ScoreToString;
        }

        /// <summary>
        /// Lógica caso um pote colida com outro
        /// </summary>
        private void OnPotCollision(Stage s, Pot p1, Pot p2)
        {
            //Evitar que a tag passe muito rápido
            if (s.Timer.TotalTime > lastPass + 250)
            {
                //Se o pote com a tag colidir com outro, passar a tag
                if (p1 == currentTagPot)
                {
                    // The cooldown is recorded before the event is raised, so a handler sees the
                    // new state.
                    lastPass = s.Timer.TotalTime;
                    currentTagPot = p2;

                    if (OnPassTag != null)
                    {
                        OnPassTag(p2);
                    }
                }
                else if (p2 == currentTagPot)
                {
                    lastPass = s.Timer.TotalTime;
                    currentTagPot = p1;

                    if (OnPassTag != null)
                    {
                        OnPassTag(p1);
                    }
                }
            }
        }


        public override void StageLoaded(Stage stage)
        {
            // Pots must already be on the stage, because Next(Count) picks an index from 0 to
            // Count-1. With no pots, Next(0) returns 0 and indexing Pots[0] throws.
            stage.OnPotCollision += new Stage.PotCollisionHandler(OnPotCollision);

            //Sortear o pode que terá a tag
            int index = GameMath.Random.Next(versusData.Stage.Pots.Count);
            currentTagPot = versusData.Stage.Pots[index];
        }

        /// <summary>
        /// Descrição do modo
        /// </summary>
        public override string ModeDescription
        {
            get { return LanguageManager.Texts["TAG_INTRODUCTION"]; }
        }

        /// <summary>
        /// Descrição curta do modo, para aparecer abaixo do botão de seleção do mesmo
        /// </summary>
        public override string ModeShortDescription
        {
            get { return LanguageManager.Texts["TAG_SHORT_INTRODUCTION"]; }
        }

        /// <summary>
        /// Título do modo de jogo
        /// </summary>
        public override string ModeTitle
        {
            get { return LanguageManager.Texts["TAG_TITLE"]; }
        }

        /// <summary>
        /// Formatador de placar, converte de um valor long de pontuação para texto
        /// </summary>
        private string ScoreToString(long score)
        {
            // For example 12345 ms is shown as "12.3".
            return GameMath.FloatToString(score / 1000.0f, "0.0");
        }

        /// <summary>
        /// Pote que possui a tag
        /// </summary>
        public Pot TagPot
        {
            get { return currentTagPot; }
        }


        public override void Update()
        {
            base.Update();

            //Somar pontos para todos os participantes
            foreach (Pot p in versusData.Stage.Pots)
            {
                // Every pot except the holder gains the last frame's interval, so score equals the
                // time spent without the tag. Before StageLoaded runs, currentTagPot is null and
                // every pot scores.
                if (p != currentTagPot)
                {
                    versusData.Scores.Scores[p.Id].AddScore(versusData.Stage.Timer.LastInterval);
                }
            }
        }
    }
}
