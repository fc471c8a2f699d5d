// Stand-in for the engine's Barrage.GUI.TemplateManager: the GUI templates by name. A layout whose
// template name is unknown (or empty) uses the first template added.
using System.Collections.Generic;
using Barrage.GameUtils.Template;

namespace Barrage.GUI
{
    public class TemplateManager
    {
        public static TemplateManager Templates { get; } = new TemplateManager();

        private readonly Dictionary<string, GameTemplate> templates = new Dictionary<string, GameTemplate>();
        private GameTemplate first;

        public void AddTemplate(string name, GameTemplate template)
        {
            templates[name] = template;
            if (first == null)
                first = template;
        }

        public GameTemplate this[string name]
        {
            get
            {
                GameTemplate template;
                if (name != null && templates.TryGetValue(name, out template))
                    return template;
                if (first == null)
                    first = new GameTemplate();
                return first;
            }
        }
    }
}
