/*
 * xUnit tests for the command layer: loading modules, parsing parameters into bytes, building a
 * UserCommand's bytes and text, and composing the main window with a script save and reopen.
 * Parallel test runs are turned off for the whole assembly, so tests that build MainForm and its
 * composition run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using GTT;
using GTTCommands;
using GTTCore;
using GTTInterfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GTTTests
{
    public class CommandTests
    {
        static ModuleCommand Find(string name)
        {
            return GTTModuleParser.GetModules().SelectMany(module => module.Commands).First(command => command.Name == name);
        }

        [Fact]
        public void GetModulesInheritsCommandsAndDropsTheInvisibleModule()
        {
            // After parsing, exactly one module must remain, and it must hold both ClearScreen and
            // DrawLine.
            ModuleDefinition module = Assert.Single(GTTModuleParser.GetModules());
            Assert.Equal("GTT43", module.ID);
            Assert.Contains(module.Commands, command => command.Name == "ClearScreen");
            Assert.Contains(module.Commands, command => command.Name == "DrawLine");
        }

        [Theory]
        [InlineData(CommandParameterType.U16, "258", new byte[] { 1, 2 })]
        [InlineData(CommandParameterType.S32, "-2", new byte[] { 255, 255, 255, 254 })]
        [InlineData(CommandParameterType.FixedHex, "FE 0a", new byte[] { 254, 10 })]
        [InlineData(CommandParameterType.FixedDec, "254  9", new byte[] { 254, 9 })]
        [InlineData(CommandParameterType.StringASCII, "Hi", new byte[] { 72, 105, 0 })]
        [InlineData(CommandParameterType.StringASCII_NZT, "Hi", new byte[] { 72, 105 })]
        public void ParseGivesTheDisplaysBytes(CommandParameterType type, string input, byte[] expected)
        {
            Assert.Equal(expected, new CommandParameter { CommandType = type }.Parse(input));
        }

        [Theory]
        [InlineData(CommandParameterType.U8, "256")]
        [InlineData(CommandParameterType.S16, "x")]
        [InlineData(CommandParameterType.FixedHex, "F")]
        public void ParseRejectsBadInput(CommandParameterType type, string input)
        {
            Assert.ThrowsAny<Exception>(() => new CommandParameter { CommandType = type }.Parse(input));
        }

        [Fact]
        public void UserCommandJoinsFixedAndTypedValues()
        {
            UserCommand line = new UserCommand(Find("DrawText"));
            // Parameter 0 is left alone; its bytes 254, 56 come from the command itself.
            line.Parameters[1] = "1";
            line.Parameters[2] = "300";
            line.Parameters[3] = "A";
            // X=1 gives 0, 1 and Y=300 = 1*256+44 gives 1, 44, both two bytes high byte first; "A"
            // is 65 plus a 0 terminator.
            Assert.Equal(new byte[] { 254, 56, 0, 1, 1, 44, 65, 0 }, line.GetRawBytes());
            Assert.Equal("X:1 Y:300 Text:A ", line.GetParameterString());
        }

        [Fact]
        public void MainWindowComposesTheToolbarAndTheCommandsTab()
        {
            using (MainForm form = new MainForm())
            {
                // The Open entry comes from a composed toolbar part, which proves the catalog
                // found it.
                Assert.Contains(form.Toolbar.Items.Cast<System.Windows.Forms.ToolStripItem>(), item => item.ToolTipText == "Open");
                Assert.IsType<CommandsGui>(form.GetTab(typeof(CommandsTab)).Controls[0]);
            }
        }

        [Fact]
        public void ScriptSavedIsOpenedAgain()
        {
            using (MainForm form = new MainForm())
            {
                CommandsGui gui = (CommandsGui)form.GetTab(typeof(CommandsTab)).Controls[0];
                UserCommand backlight = new UserCommand(Find("SetBacklight"));
                backlight.Parameters[1] = "200";
                UserCommand wait = new UserCommand(Find("Wait"));
                wait.Parameters[1] = "1000";
                gui.AddLine(backlight);
                gui.AddLine(wait);
                string[] lines = gui.Lines.Items.Cast<string>().ToArray();
                // GetTempFileName creates an empty file, which SaveFile overwrites.
                string file = Path.GetTempFileName();
                gui.SaveFile(file);
                // Clearing between save and open proves the lines really come back from the file.
                gui.New();
                Assert.Empty(gui.Script);
                gui.OpenFile(file);
                Assert.Equal(lines, gui.Lines.Items.Cast<string>());
                // SetBacklight gives 254, 153, 200; Wait gives 254, 9 and then 1000 as four bytes,
                // 0, 0, 3, 232 (3*256+232).
                Assert.Equal(new byte[] { 254, 153, 200, 254, 9, 0, 0, 3, 232 }, gui.Script.SelectMany(line => line.GetRawBytes()));
            }
        }
    }
}
