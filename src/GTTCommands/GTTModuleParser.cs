/*
 * Builds the module list from a Modules.xml document, taken from the working directory or else
 * from a copy in the user's ApplicationData folder, which is first written from an embedded
 * resource if absent. GetModules turns each Module element into a ModuleDefinition with its
 * commands and parameters, then hands the whole list to ResolveDependencies. That step copies
 * inherited commands from parent modules in repeated passes, and only afterwards drops modules not
 * marked visible.
 */
using System;
using GTTInterfaces;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using System.Linq;

namespace GTTCommands
{
    public class GTTModuleParser
    {


        /// <summary>
        /// Loops until a full pass changes nothing. Example with order C inherits B, B inherits A:
        /// pass one resolves only A, pass two gives B A's commands, pass three gives C B's commands
        /// (A's included), pass four ends the loop. A module whose parent ID is absent or part of a
        /// cycle just stays unresolved.
        /// </summary>
        private static void ResolveDependencies(ModuleList list)
        {

            bool change = true;
            while (change)
            {
                change = false;
                foreach (ModuleDefinition m in list)
                {
                    if (m.Inherits == null)
                    {
                        if (!m.Resolved)
                        {
                            m.Resolved = true;
                            change = true;
                        }
                    }

                    if (m.Inherits != null)
                    {
                        if (!m.Resolved)
                        {
                            // With duplicate IDs the first matching module in list order is the
                            // parent.
                            ModuleDefinition md = list.Where(candidate => candidate.ID == m.Inherits).FirstOrDefault();
                            if (md != null)
                            {
                                if (md.Resolved)
                                {
                                    // Parent commands are appended after the module's own ones, so
                                    // they come last in the list.
                                    m.Commands.AddRange(md.Commands);
                                    System.Console.WriteLine("X");
                                    m.Resolved = true;
                                    change = true;
                                }
                            }
                        }
                    }
                }

            }

            // removes invisible modules now, before the app gets a chance to draw screens for whereever they
            // are parent to
            RemoveInvisible(list);
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift entries still to be checked. Running after
        /// resolution lets invisible modules still act as parents.
        /// </summary>
        private static void RemoveInvisible(ModuleList list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!list[i].Visible)
                {
                    list.RemoveAt(i);
                }
            }
        }


        public static ModuleList GetModules()
        {
            ModuleList gttml = new ModuleList();

            XmlDocument doc = new XmlDocument();

            // A relative path, so it is resolved against the current working directory.
            if (File.Exists("Modules.xml"))
            {
                doc.Load("Modules.xml");
            }
            else
            {
                //using backup screen load method
                // first check if file exists in users/appdata/roaming/modules.xml:

                MessageBox.Show("Using modules.xml backup load method");

                string fd = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The resource is written only when no copy exists, so an existing file there is
                // loaded as it is.
                if (!File.Exists(fd + "/Modules.xml"))
                {
                    File.WriteAllText(fd + "/Modules.xml", Resource1.Modules);

                }

                doc.Load(fd + "/Modules.xml");
            }
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("mo", "http://modules.example/ModuleDef");

            // The double slash matches Module elements at any depth under the root.
            XmlNodeList nodes = doc.SelectNodes("/mo:Modules//mo:Module", nsmgr);

            foreach (XmlNode node in nodes)
            {

                ModuleDefinition md = new ModuleDefinition();

                // ID, Description and Visible must be present, or reading Value throws. Visible is
                // true only for "yes" in any letter case.
                md.ID = node.Attributes["ID"].Value;
                md.Description = node.Attributes["Description"].Value;
                if (node.Attributes["Visible"].Value.ToLower() == "yes")
                {
                    md.Visible = true;
                }
                else
                {
                    md.Visible = false;
                }

                var InheritAtt = node.Attributes["Inherits"];

                if (InheritAtt != null)
                {
                    md.Inherits = InheritAtt.Value;
                }

                XmlNodeList commands;

                commands = node.SelectNodes("mo:Commands//mo:Command", nsmgr);

                // The definition is added before its commands are filled, which works because the
                // list holds this same object.
                gttml.Add(md);

                foreach (XmlNode command in commands)
                {
                    ModuleCommand mc = new ModuleCommand();
                    mc.Name = command.Attributes["Name"].Value;

                    var DisplayName = command.Attributes["DisplayName"];

                    if (DisplayName != null)
                    {
                        mc.DisplayName = DisplayName.Value;
                    }

                    XmlNodeList parameters = command.SelectNodes("mo:Parameter", nsmgr);
                    foreach (XmlNode parameterDef in parameters)
                    {
                        CommandParameter cp = new CommandParameter();
                        cp.Name = parameterDef.Attributes["Name"].Value;
                        string xmlType = parameterDef.Attributes["Type"].Value;
                        // Enum.Parse is case-sensitive here and throws on a type name that is not
                        // a CommandParameterType member.
                        cp.CommandType = (CommandParameterType)Enum.Parse(typeof(CommandParameterType), xmlType);

                        var valueAttrib = parameterDef.Attributes["Value"];

                       if (valueAttrib != null)
                        {
                            cp.Value = valueAttrib.Value;
                        }
                       // One parameter without a Value is enough to mark the whole command
                       // configurable.
                       if (valueAttrib == null)
                       {
                           mc.Configurable = true;
                       }

                        mc.Parameters.Add(cp);

                    }
                    md.Commands.Add(mc);

                }



            }
            // Runs after every module is parsed, since a parent may appear later in the file than
            // its child.
            ResolveDependencies(gttml);
            return gttml;
        }


    }
}
