/*
 * Describes a module by ID, description, visibility, an Inherits string and its commands, with a
 * Resolved flag.
 */
using System.Collections.Generic;
namespace GTTInterfaces
{
    public class ModuleDefinition
    {
        public string ID { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        public string Inherits { get; set; }
        /// <summary>
        /// Created empty in the constructor, and only the class itself can swap the list.
        /// </summary>
        public List<ModuleCommand> Commands { get; private set; }
        /// <summary>
        /// Starts false, and nothing in this class sets it true.
        /// </summary>
        public bool Resolved { get; set; }

        public ModuleDefinition()
        {
            this.Commands = new List<ModuleCommand>();
            this.Resolved = false;
        }

        public override string ToString()
        {
            // Uses Description, not ID, so a null description prints as "Module : ".
            return "Module : " + this.Description;
        }

    }
}
