/*
 * Named command holding a display name, a configurable flag and an ordered parameter list.
 */
using System.Collections.Generic;
namespace GTTInterfaces
{
    public class ModuleCommand
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Created in the constructor and never replaced from outside, so callers add to this list
        /// rather than assign it.
        /// </summary>
        public List<CommandParameter> Parameters { get; private set; }

        /// <summary>
        /// Public field, false unless set.
        /// </summary>
        public bool Configurable;

        public ModuleCommand()
        {
            this.Parameters = new List<CommandParameter>();
        }
        public override string ToString()
        {
            return "ModuleCommand : " + this.Name;
        }
    }
}
