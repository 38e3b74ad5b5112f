/*
 * Pairs a module command with the values the user typed for its parameters and turns them into
 * bytes. Parameters[i] lines up with the i-th parameter of the wrapped command. Each parameter's
 * own Parse method encodes its value, and the results are concatenated in parameter order.
 */
using System.Collections.Generic;
using System.Linq;

namespace GTTCore
{
    public class UserCommand
    {
        GTTInterfaces.ModuleCommand _Parent;

        public GTTInterfaces.ModuleCommand Command
        {
            get { return _Parent; }
        }

        public string[] Parameters
        {
            get;
            private set;
        }


        /// <summary>
        /// Lists only the parameters that have no fixed Value, as "Name:input " for each.
        /// </summary>
        public string GetParameterString()
        {
            string ret = "";

            for(int i = 0; i < Parameters.Length; i++)
            {
                if (_Parent.Parameters[i].Value == null)
                {
                    ret += _Parent.Parameters[i].Name + ":" + Parameters[i] + " ";
                }
            }

            return ret;
        }

        public UserCommand(GTTInterfaces.ModuleCommand par)
        {
            _Parent = par;
            Parameters = new string[par.Parameters.Count];
        }

        public byte[] GetRawBytes()
        {
            List<byte> ret = new List<byte>();

            // A non-empty user entry overrides the parameter's default Value. A null or empty
            // entry falls back to that default.
            for (int i = 0; i < Parameters.Length; i++)
            {
                string value = _Parent.Parameters[i].Value;
                if (Parameters[i] != null && Parameters[i] != "")
                {
                    value = Parameters[i];
                }

                byte[] r = _Parent.Parameters[i].Parse(value);
                ret.AddRange(r);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Writes each byte in decimal followed by a space, so bytes 1 and 255 become "1 255 ".
        /// </summary>
        internal string GetRawCommand()
        {
            string ret = "";

            foreach (byte b in GetRawBytes())
            {
                ret += b.ToString() + " ";
            }

            return ret;
        }
    }
}
