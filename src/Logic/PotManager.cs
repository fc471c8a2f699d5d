/*
 * Finds the available pot models by scanning the content folder and builds the asset paths for
 * their models, colour textures and normal maps. At class load, each subfolder of Models/Pots
 * becomes a model whose colour count is the number of texture*.xnb files in it. A smaller list
 * holds only the OilBarrel and Fruit models. PotModels returns one list or the other depending on
 * trial mode, and every index-based method resolves its index against that current list.
 * CreateMesh combines the paths into a normal-mapped mesh, and PreloadPots loads every model and
 * texture ahead of time.
 */
namespace AvatarBump.Logic
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Barrage.Audios;
    using Barrage.Global;
    using Barrage.Meshes;
    using Barrage.Shaders;
    using Barrage.Textures;
    using Microsoft.Xna.Framework.Graphics;

    internal class PotModel
    {
        private string name;
        /// <summary>
        /// Number of colour variants; texture and normal indices run from 0 to this count minus 1.
        /// </summary>
        private int colorIndices;

        public PotModel(string name, int colorIndices)
        {
            this.name = name;
            this.colorIndices = colorIndices;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public int ColorIndices
        {
            get
            {
                return this.colorIndices;
            }
        }
    }

    internal static class PotManager
    {
        private static List<PotModel> potModels;
        private static List<PotModel> trialPotModels;

        static PotManager()
        {
            potModels = null;
            trialPotModels = null;

            sb = new StringBuilder(64);

            // Runs once, so pots added to the content folder later are not picked up.
            LoadPotNames();
        }

        public static List<PotModel> PotModels
        {
            get
            {
                // Checked on every access, so an index taken in one mode refers to a different
                // list if the trial state changes.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    return trialPotModels;
                }
                else
                {
                    return potModels;
                }
            }
        }

        public static int RandomPotModelIndex
        {
            get
            {
                return GameMath.Random.Next(PotModels.Count);
            }
        }

        /// <summary>
        /// Chooses a colour variant valid for the given model, in the range 0 to ColorIndices minus
        /// 1.
        /// </summary>
        public static int RandomPotTextureIndex(int potModelIndex)
        {
            return GameMath.Random.Next(PotModels[potModelIndex].ColorIndices);
        }

        public static string PotModelPath(int aPotNameIndex)
        {
            return PotModelPath(PotModels[aPotNameIndex].Name);
        }

        /// <summary>
        /// One builder shared by all path methods; each call clears it and returns a new string, so
        /// earlier results are not affected.
        /// </summary>
        private static StringBuilder sb;

        /// <summary>
        /// A pot named Fruit gives "Pots/Fruit/Fruit", without the Models prefix that the texture
        /// paths carry.
        /// </summary>
        public static string PotModelPath(string aPotName)
        {
            sb.Length = 0;

            sb.Append("Pots/");
            sb.Append(aPotName);
            sb.Append("/");
            sb.Append(aPotName);

            return sb.ToString();
        }

        public static string PotTexturePath(int aPotNameIndex, int aTextureIndex)
        {
            return PotTexturePath(PotModels[aPotNameIndex].Name, aTextureIndex);
        }

        public static string PotNormalPath(int aPotNameIndex, int aTextureIndex)
        {
            return PotNormalPath(PotModels[aPotNameIndex].Name, aTextureIndex);
        }

        /// <summary>
        /// For Fruit with index 2 this gives "Models/Pots/Fruit/texture2"; PotNormalPath gives
        /// ".../normal2" in the same way.
        /// </summary>
        public static string PotTexturePath(string aPotName, int aTextureIndex)
        {
            sb.Length = 0;

            sb.Append("Models/");
            sb.Append("Pots/");
            sb.Append(aPotName);
            sb.Append("/texture");
            sb.Append(aTextureIndex);

            return sb.ToString();
        }

        public static string PotNormalPath(string aPotName, int aTextureIndex)
        {
            sb.Length = 0;

            sb.Append("Models/");
            sb.Append("Pots/");
            sb.Append(aPotName);
            sb.Append("/normal");
            sb.Append(aTextureIndex);

            return sb.ToString();
        }

        public static Barrage.Mesh CreateMesh(int potModelIndex, int potTextureIndex)
        {
            Barrage.Mesh m = new Barrage.Meshes.XMesh(PotModelPath(potModelIndex));
            m.Shader = ShaderManager.Shaders["BaseNormalMap"];
            m.FirstMaterial.Texture = TextureManager.LoadTexture(PotTexturePath(potModelIndex, potTextureIndex), true);
            // The normal map goes in as an extra texture after the main one, for the BaseNormalMap
            // shader set above.
            m.FirstMaterial.Textures.Add(TextureManager.LoadTexture(PotNormalPath(potModelIndex, potTextureIndex), true));
            m.FirstMaterial.Ambient = Microsoft.Xna.Framework.Color.White;
            m.FirstMaterial.Diffuse = Microsoft.Xna.Framework.Color.White;
            m.FirstMaterial.Specular = Microsoft.Xna.Framework.Color.White;
            m.FirstMaterial.Shininess = 30;

            return m;
        }

        /// <summary>
        /// Preload all Pot Modells
        /// </summary>
        public static void PreloadPots()
        {
            // Walks the full model list, not the trial list, so every pot is loaded either way.
            for (int i = 0; i < potModels.Count; i++)
            {
                PotModel pm = potModels[i];
                Barrage.Global.Engine.ContentManager.Load<Model>("Models/" + PotModelPath(pm.Name));

                for (int j = 0; j < pm.ColorIndices; j++)
                {
                    TextureManager.LoadTexture(PotTexturePath(pm.Name, j), true);
                    TextureManager.LoadTexture(PotNormalPath(pm.Name, j), true);
                }
            }
        }

        private static void LoadPotNames()
        {
            potModels = new List<PotModel>();
            trialPotModels = new List<PotModel>();

            string path = Barrage.Global.Engine.ContentManager.RootDirectory + '/' +
                "Models/Pots/";

            DirectoryInfo directory = new DirectoryInfo(path);

            // When the folder is missing, both lists stay empty, and PotModels then returns an
            // empty list.
            if (!directory.Exists)
                return;

            DirectoryInfo[] directories = directory.GetDirectories("*");

            foreach (DirectoryInfo d in directories)
            {
                // The number of matching texture files becomes the colour count, so every texture
                // file needs a normal file with the same index.
                FileInfo[] textures = d.GetFiles("texture*.xnb");

                potModels.Add(new PotModel(d.Name, textures.Length));

                // The trial list gets its own PotModel objects with the same name and count.
                if (d.Name == "OilBarrel" || d.Name == "Fruit")
                {
                    trialPotModels.Add(new PotModel(d.Name, textures.Length));
                }
            }

        }
    }
}
