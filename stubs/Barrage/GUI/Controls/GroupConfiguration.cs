// Stand-in for the engine's group settings of Barrage.GUI.Controls: how a group is navigated (by
// group id). A group without a configuration is vertical and does not loop.
using System.Collections.Generic;

namespace Barrage.GUI.Controls
{
    public enum GroupNavigateMode
    {
        Vertical,
        Horizontal,
    }

    public class GroupConfiguration
    {
        public bool Loop { get; set; }
        public GroupNavigateMode NavigateMode { get; set; } = GroupNavigateMode.Vertical;
    }

    public class GroupConfigurationManager
    {
        public static GroupConfigurationManager Config { get; } = new GroupConfigurationManager();

        private readonly Dictionary<string, GroupConfiguration> configs = new Dictionary<string, GroupConfiguration>();

        public void AddConfig(string groupId, GroupConfiguration config)
        {
            configs[groupId] = config;
        }

        internal GroupConfiguration GetConfig(string groupId)
        {
            GroupConfiguration config;
            return configs.TryGetValue(groupId, out config) ? config : new GroupConfiguration();
        }
    }
}
