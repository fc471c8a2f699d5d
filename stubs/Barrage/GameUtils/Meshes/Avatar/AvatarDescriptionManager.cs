// Stand-in for the engine's Barrage.GameUtils.Meshes.Avatar.AvatarDescriptionManager: a pool of
// random avatar descriptions. Here each is a blank description; returned ones are kept for reuse.
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Barrage.GameUtils.Meshes.Avatar
{
    public static class AvatarDescriptionManager
    {
        private static Queue<AvatarDescription> descriptions = new Queue<AvatarDescription>();

        public static void PregenerateDescriptions(int count)
        {
            for (int i = 0; i < count; i++)
                descriptions.Enqueue(new AvatarDescription());
        }

        public static AvatarDescription FetchDescription()
        {
            return descriptions.Count > 0 ? descriptions.Dequeue() : new AvatarDescription();
        }

        public static void InsertDescription(AvatarDescription description)
        {
            descriptions.Enqueue(description);
        }
    }
}
