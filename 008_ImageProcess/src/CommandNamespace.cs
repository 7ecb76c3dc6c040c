/*
 * Groups command descriptors under a display name and keeps one shared static list of two groups,
 * effects and filters, whose names come from MultiLang.ml.ml_string. ToString returns the name, so
 * a group can be shown directly in a list.
 */
namespace ImageProcess
{
    public struct CommandNamespace
    {
        private static readonly CommandNamespace[] _namespaces = new CommandNamespace[] {
			new CommandNamespace(MultiLang.ml.ml_string(84,"Efeitos"), CommandProperties.EffectsCommands2),
			new CommandNamespace(MultiLang.ml.ml_string(148,"Filtros"), CommandProperties.FiltersCommands)};

        /// <summary>
        /// Returns the shared array itself, so replacing an element changes it for every caller.
        /// </summary>
        public static CommandNamespace[] Namespaces
        {
            get
            {
                return _namespaces;
            }
        }

        private string _name;
        private CommandProperties[] _properties;

        public CommandNamespace(string name, CommandProperties[] properties)
        {
            _name = name;
            _properties = properties;
        }

        public CommandProperties[] Properties
        {
            get
            {
                return _properties;
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
