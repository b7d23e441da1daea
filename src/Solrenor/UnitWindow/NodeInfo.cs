/*
 * Stores one node's named string values, creating the dictionary on the first set, and reports
 * whether each write added a key or changed its value.
 */
using System.Collections.Generic;

namespace Solrenor.UnitWindow
{
    public class NodeInfo
    {
        public Dictionary<string, string> variables;

        public bool set(string attr, string val)
        {
            if (variables == null)
            {
                variables = new Dictionary<string, string>();
            }
            if (variables.ContainsKey(attr))
            {
                // Writing the same value again returns false, so set("a", "1") twice gives true,
                // then false.
                bool answer = variables[attr] != val;
                variables[attr] = val;
                return answer;
            }
            else
            {
                variables.Add(attr, val);
                return true;
            }
        }
    }
}
