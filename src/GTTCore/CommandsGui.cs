/*
 * Script editor for display commands. The tree lists each module's commands; adding one appends a
 * UserCommand to Script and its description to Lines. Script and Lines.Items are kept index for
 * index, so the selected list row is the selected script line. The parameter grid edits that
 * line's Parameters and redraws its text and raw command. Scripts save and load as tab-separated
 * text, and Send writes every line's bytes over the channel and logs the reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using GTTCommands;
using GTTInterfaces;

namespace GTTCore
{
    public class CommandsGui : UserControl, IGTTCommandScriptWindow
    {
        /// <summary>
        /// Loaded once per control; OpenFile resolves saved command names against this same list.
        /// </summary>
        ModuleList Modules = GTTModuleParser.GetModules();
        /// <summary>
        /// Script[i] always matches Lines.Items[i]; change both together, as AddLine and New do.
        /// </summary>
        internal List<UserCommand> Script = new List<UserCommand>();
        internal ListBox Lines = new ListBox();
        TreeView ModuleTree = new TreeView();
        DataGridView ParameterGrid = new DataGridView();
        Label RawCommand = new Label();
        FlowLayoutPanel Bar = new FlowLayoutPanel();
        internal ComboBox PortName = new ComboBox { Width = 160 };
        internal TextBox Log = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Height = 120 };
        ICommunicationChannel Channel;
        /// <summary>
        /// Null until the script is saved or opened, which sends Save on to SaveAs.
        /// </summary>
        string FileName;
        const string ScriptFilter = "Command scripts|*.txt|All files|*.*";

        public CommandsGui(ICommunicationChannel channel)
        {
            Channel = channel;
            foreach (ModuleDefinition module in Modules)
            {
                TreeNode node = ModuleTree.Nodes.Add(module.Description);
                foreach (ModuleCommand command in module.Commands)
                {
                    // Only command nodes get a Tag; module nodes have none, which is how
                    // AddSelectedCommand tells them apart.
                    node.Nodes.Add(new TreeNode(command.DisplayName ?? command.Name) { Tag = command });
                }
            }
            ModuleTree.ExpandAll();
            ModuleTree.NodeMouseDoubleClick += (s, e) => AddSelectedCommand();
            Bar.AddButton("Add", AddSelectedCommand);
            Bar.AddButton("New", New);
            Bar.AddButton("Save", Save);
            Bar.AddButton("Save As", SaveAs);
            PortName.Items.AddRange(SerialPort.GetPortNames());
            Bar.Controls.Add(PortName);
            Bar.AddButton("Send", Send);

            ParameterGrid.Columns.Add("Name", "Name");
            ParameterGrid.Columns.Add("Type", "Type");
            ParameterGrid.Columns.Add("Value", "Value");
            ParameterGrid.Columns[0].ReadOnly = ParameterGrid.Columns[1].ReadOnly = true;
            ParameterGrid.AllowUserToAddRows = ParameterGrid.AllowUserToDeleteRows = false;
            // The row index is the parameter index, because ShowLine adds one row per parameter in
            // order.
            ParameterGrid.CellEndEdit += (s, e) => SetParameter(e.RowIndex, (string)ParameterGrid[e.ColumnIndex, e.RowIndex].Value);
            Lines.SelectedIndexChanged += (s, e) => ShowLine();

            Panel right = new Panel { Dock = DockStyle.Right, Width = 380 };
            ParameterGrid.Dock = DockStyle.Fill;
            RawCommand.Dock = DockStyle.Bottom;
            right.Controls.AddRange(new Control[] { ParameterGrid, RawCommand });
            Lines.Dock = DockStyle.Fill;
            ModuleTree.Dock = DockStyle.Left;
            ModuleTree.Width = 220;
            Bar.Dock = DockStyle.Top;
            Bar.AutoSize = true;
            Log.Dock = DockStyle.Bottom;
            // Docking is laid out from the last control added back to the first: Bar takes the
            // top, Log the bottom, ModuleTree the left, the panel the right, and Lines fills what
            // is left.
            Controls.AddRange(new Control[] { Lines, right, ModuleTree, Log, Bar });
        }

        UserCommand SelectedLine
        {
            // Relies on the Script/Lines index match; null when no row is selected (index -1).
            get { return Lines.SelectedIndex < 0 ? null : Script[Lines.SelectedIndex]; }
        }

        void AddSelectedCommand()
        {
            // A module node has no ModuleCommand tag, so double-clicking or adding on a module
            // does nothing.
            ModuleCommand command = ModuleTree.SelectedNode == null ? null : ModuleTree.SelectedNode.Tag as ModuleCommand;
            if (command != null)
            {
                AddLine(new UserCommand(command));
                // Selecting the new row raises SelectedIndexChanged, and ShowLine then fills the
                // grid for it.
                Lines.SelectedIndex = Script.Count - 1;
            }
        }

        internal void AddLine(UserCommand line)
        {
            Script.Add(line);
            Lines.Items.Add(Describe(line));
        }

        static string Describe(UserCommand line)
        {
            // With X=1, Y=300 and Text=A on DrawText, the part after the command name is "X:1
            // Y:300 Text:A ", with a trailing space.
            return (line.Command.DisplayName ?? line.Command.Name) + " " + line.GetParameterString();
        }

        void SetParameter(int index, string value)
        {
            UserCommand line = SelectedLine;
            if (line != null && index >= 0)
            {
                line.Parameters[index] = value;
                // Rewrites the row's text so the list shows the new value.
                Lines.Items[Lines.SelectedIndex] = Describe(line);
                ShowRawCommand(line);
            }
        }

        void ShowLine()
        {
            ParameterGrid.Rows.Clear();
            UserCommand line = SelectedLine;
            if (line == null)
            {
                RawCommand.Text = "";
                return;
            }
            for (int i = 0; i < line.Parameters.Length; i++)
            {
                CommandParameter parameter = line.Command.Parameters[i];
                // A parameter with its own Value is a fixed part of the command; it shows that
                // value, and its row is made read-only.
                int row = ParameterGrid.Rows.Add(parameter.Name, parameter.CommandParameterDisplayType, parameter.Value ?? line.Parameters[i]);
                ParameterGrid.Rows[row].ReadOnly = parameter.Value != null;
            }
            ShowRawCommand(line);
        }

        void ShowRawCommand(UserCommand line)
        {
            try
            {
                // GetRawCommand throws on a value that won't parse; its message is shown instead,
                // so a bad entry doesn't stop editing.
                RawCommand.Text = line.GetRawCommand();
            }
            catch (Exception ex)
            {
                RawCommand.Text = ex.Message;
            }
        }

        // writes every line's bytes to the port, then logs them and what the display sends back
        internal void Send()
        {
            try
            {
                // All bytes are built before the port opens, so a bad value in any line stops the
                // send before anything is written.
                byte[] sent = Script.SelectMany(line => line.GetRawBytes()).ToArray();
                Channel.Open(PortName.Text);
                foreach (byte b in sent)
                {
                    Channel.Write(b);
                }
                List<int> received = new List<int>();
                // Keeps reading until SyncReadTimeOut returns -1, which ends the reply.
                for (int b = Channel.SyncReadTimeOut(); b != -1; b = Channel.SyncReadTimeOut())
                {
                    received.Add(b);
                }
                // Bytes are logged as space-separated decimals, for example "254 153 200".
                Log.AppendText("Sent: " + string.Join(" ", sent) + Environment.NewLine + "Received: " + string.Join(" ", received) + Environment.NewLine);
            }
            catch (Exception ex)
            {
                Log.AppendText("Send to port '" + PortName.Text + "' failed: " + ex.Message + Environment.NewLine);
            }
            finally
            {
                // The channel is closed whether the send worked or failed.
                Channel.Close();
            }
        }

        public void New()
        {
            Script.Clear();
            Lines.Items.Clear();
            FileName = null;
            // With nothing selected, ShowLine empties the grid and the raw command label.
            ShowLine();
        }

        public void Open()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = ScriptFilter })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        OpenFile(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        public void Save()
        {
            if (FileName == null)
                SaveAs();
            else
                SaveFile(FileName);
        }

        public void SaveAs()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = ScriptFilter })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    SaveFile(dialog.FileName);
            }
        }

        // a line a command: its Name, then the value the user typed for each of its parameters, tab separated
        internal void SaveFile(string fileName)
        {
            // Every parameter slot is written, fixed ones included, so field i+1 maps back to
            // parameter i when OpenFile reads it.
            File.WriteAllLines(fileName, Script.Select(line => line.Command.Name + "\t" + string.Join("\t", line.Parameters)));
            FileName = fileName;
        }

        internal void OpenFile(string fileName)
        {
            New();
            // Blank lines are skipped.
            foreach (string text in File.ReadAllLines(fileName).Where(text => text != ""))
            {
                string[] fields = text.Split('\t');
                ModuleCommand command = Modules.SelectMany(module => module.Commands).FirstOrDefault(candidate => candidate.Name == fields[0]);
                // New has already run, so the lines read before an unknown name stay in the
                // script, and FileName is not set.
                if (command == null)
                    throw new InvalidDataException("Unknown command: " + fields[0]);
                UserCommand line = new UserCommand(command);
                // Fields beyond the command's parameter count are ignored; missing fields leave
                // the parameter as UserCommand made it.
                for (int i = 0; i < line.Parameters.Length && i + 1 < fields.Length; i++)
                {
                    line.Parameters[i] = fields[i + 1];
                }
                AddLine(line);
            }
            FileName = fileName;
        }
    }
}
