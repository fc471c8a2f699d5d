/*
 * Remembers each player's pot model and texture choice by gamertag in a static dictionary that
 * lasts for the whole program. The PlayerIndex overloads turn a pad into the gamertag of the gamer
 * signed in on it. A read without a signed-in gamer or a stored entry gets a fresh random choice,
 * and a write without a signed-in gamer does nothing. PotSelectionOptions carries the two indices
 * and reads and writes them as XML attributes.
 */
using System.Collections.Generic;
using System.Xml;
using Barrage.Global;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarBump.Logic
{
    static class PotSelectionManager
    {
        public static Dictionary<string, PotSelectionOptions> Options
        {
            get { return PotSelectionManager.options; }
        }
        
        public static void ClearOptions()
        {
            options.Clear();
        }

        /// <summary>
        /// An existing gamertag entry is overwritten, so each gamertag keeps at most one choice.
        /// </summary>
        public static void SetOptions(string gamertag, PotSelectionOptions pso)
        {
            if (options.ContainsKey(gamertag))
                options[gamertag] = pso;
            else
                options.Add(gamertag, pso);
        }

        private static Dictionary<string, PotSelectionOptions> options = new Dictionary<string, PotSelectionOptions>();

        public static PotSelectionOptions GetOptions(PlayerIndex index)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[index];
            if (gamer != null)
            {
                PotSelectionOptions pso;
                if (options.TryGetValue(gamer.Gamertag, out pso))
                    return pso;
            }

            // The random fallback is not stored, so two reads for the same pad can return
            // different choices until SetOptions is called.
            return new PotSelectionOptions(0);
        }

        public static void SetOptions(PlayerIndex index, PotSelectionOptions pso)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[index];
            if (gamer == null)
                return;

            SetOptions(gamer.Gamertag, pso);
        }

        public struct PotSelectionOptions
        {
            int potModelIndex;
            int potTextureIndex;

            public int PotModelIndex
            {
                get { return potModelIndex; }
            }

            public int PotTextureIndex
            {
                get { return potTextureIndex; }
            }

            /// <summary>
            /// The int argument is not read; the constructor picks a random model and then a random
            /// texture drawn for that model.
            /// </summary>
            public PotSelectionOptions(int dummy)
            {
                this.potModelIndex = PotManager.RandomPotModelIndex;
                this.potTextureIndex = PotManager.RandomPotTextureIndex(this.potModelIndex);
            }

            public PotSelectionOptions(int potModelIndex, int potTextureIndex)
            {
                this.potModelIndex = potModelIndex;
                this.potTextureIndex = potTextureIndex;
            }

            /// <summary>
            /// Each missing attribute falls back to a random value. The texture fallback is
            /// computed from the parsed model, so it fits that model. Both fallbacks are evaluated
            /// even when the attributes are present.
            /// </summary>
            public static PotSelectionOptions FromXml(XmlNode xn)
            {
                int model = XmlHelper.ParseXMLIntAttribute(xn, "model", PotManager.RandomPotModelIndex);
                return new PotSelectionOptions(model, XmlHelper.ParseXMLIntAttribute(xn, "texture", PotManager.RandomPotTextureIndex(model)));
            }

            public void ToXml(XmlNode xn, XmlDocument xd)
            {
                XmlHelper.SetXMLIntAttribute(xn, "model", potModelIndex, xd);
                XmlHelper.SetXMLIntAttribute(xn, "texture", potTextureIndex, xd);
            }
        }
    }
}
