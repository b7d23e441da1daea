/*
 * Holds tooltip help texts keyed as "context=controlName", reads and writes them in a plain-text
 * layout, and applies them to WinForms controls. In that layout a line starting with '*' names the
 * context for the entries after it, and each entry is "<name>text</name>", where the text may run
 * over several lines. ToStream writes the layout and FromStream parses it back, trimming every
 * line, so the indentation ToStream adds is dropped on reading. HelpAccessor reads the private
 * dictionary, fills "[variable]" placeholders and walks a control tree to set tooltips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace ValvaVia
{
    class HelpDictionary
    {
        /// <summary>
        /// Key is the context and control name joined by '=', for example "UnitWindow=bOK"; value
        /// is the help text, possibly over several lines.
        /// </summary>
        Dictionary<string, string> helpDict = new Dictionary<string, string>();

        public void ToStream(Stream output)
        {
            // Disposing the StreamWriter flushes it and also closes the output stream passed in.
            using (var sw = new StreamWriter(output))
            {
                String context = null;
                // Entries are written sorted by full key, and a banner naming the context is
                // written whenever an entry's context differs from the previous entry's.
                foreach (var entry in from x in helpDict orderby x.Key select x)
                {
                    var split = entry.Key.Split('=');

                    if (context == null || context != split[0])
                    {
                        sw.WriteLine("=============================================================");
                        sw.WriteLine("*{0}", split[0]);
                        sw.WriteLine("=============================================================");
                        context = split[0];
                    }
                    sw.Write("<{0}>", split[1]);
                    // The array enumerator is non-generic, so Current is an object and needs
                    // ToString. Each text line is trimmed, and every line after the first is
                    // padded to the name's length plus two so it aligns under the text after
                    // "<name>". Example: "UnitWindow=bOK" with "Save\nnow" writes "<bOK>Save",
                    // then five spaces and "now</bOK>".
                    var tmpLines = entry.Value.Split('\n').GetEnumerator();
                    if (tmpLines.MoveNext())
                    {
                        while (true)
                        {
                            sw.Write(tmpLines.Current.ToString().Trim());
                            if (tmpLines.MoveNext())
                            {
                                sw.WriteLine();
                                sw.Write("".PadRight(split[1].Length+2));
                            }
                            else
                            {
                                sw.WriteLine("</{0}>", split[1]);
                                sw.WriteLine();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses the layout ToStream writes; the context is "UnitWindow" until a '*' line appears.
        /// Parsing stops, keeping what was read so far, when a line begins while a tag is still
        /// open, when a second '&lt;' opens inside a tag, or when a '&gt;' closes neither a new tag
        /// nor the expected closing tag. The reader is not disposed, so the input stream stays
        /// open.
        /// </summary>
        public static HelpDictionary FromStream(Stream input)
        {
            var reader = new StreamReader(input, UTF8Encoding.UTF8);
            var retVal = new HelpDictionary();

            String line = reader.ReadLine();
            String id = null;

            // currentID is the index just after an unfinished tag's '<', or -1; startContent is
            // where text begins on the opening line, and 0 on later lines.
            int currentID = -1;
            int startContent = 0;
            bool breakLoop = false;

            String lastContext = "UnitWindow";
            StringBuilder contents = new StringBuilder();
            while (line != null && !breakLoop)
            {
                line = line.Trim();

                // Tags must open and close on one line, so a tag left open by the previous line
                // ends parsing.
                if (currentID != -1)
                {
                    breakLoop = true;
                    break;
                }

                for (int i = 0; i < line.Length; ++i)
                {
                    switch (line[i])
                    {
                        case '<':
                            // Inside an entry only the exact closing tag "</name>" counts as a
                            // tag; any other '<' stays in the text.
                            if (id != null && currentID == -1 && !line.Substring(i).StartsWith("</" + id.Substring(lastContext.Length + 1) + ">", StringComparison.Ordinal))
                                continue; // part of the text, not the closing tag
                            if (currentID == -1)
                                currentID = i + 1;
                            else
                                breakLoop = true; //we can't handle anything to nested 
                            continue;
                        case '>':
                            if (id != null && currentID == -1)
                                continue; // part of the text
                            if (currentID < i && currentID != -1)
                            {
                                // An opening tag fixes id and clears the collected text; text
                                // after '>' on this line is taken by the step after the character
                                // loop.
                                if (id == null && line[currentID] != '/')
                                {
                                    id = lastContext + "=" + line.Substring(currentID, i - currentID);
                                    if (retVal.helpDict.ContainsKey(id))
                                    {
                                        id = null;
                                        continue; //what ever the last is... 
                                    }
                                    currentID = -1;
                                    startContent = i + 1;
                                    contents.Clear();
                                }
                                else if (id != null && lastContext + "=" + line.Substring(currentID + 1, i - currentID - 1) == id)
                                {
                                    // At the closing tag, the text before '<' on this line is
                                    // added, starting at startContent on the opening line or at
                                    // column 0 on later lines. Example: the trimmed line
                                    // "now</bOK>" has '<' at 3 and currentID 4, so Substring(0, 3)
                                    // gives "now".
                                    contents.AppendLine(line.Substring(startContent, currentID - 1 - startContent).Trim());
                                    if (contents.ToString().Length > 0)
                                        retVal.helpDict.Add(id, contents.ToString());
                                    id = null;
                                    currentID = -1;
                                    startContent = -1;
                                }
                                else
                                    breakLoop = true;
                            }
                            else
                                breakLoop = true;
                            continue;
                        case '*':
                            // Only a '*' in the first column switches context; the rest of the
                            // line becomes the new context name.
                            if (i == 0)
                                lastContext = line.Substring(1, line.Length - 1);
                            continue;
                    }
                }

                // After the scan, an open entry takes the rest of the opening line past '>', or
                // the whole trimmed line on later lines; each appended line ends with a line
                // break.
                if (id != null)
                {
                    if (startContent != 0)
                    {
                        if (line.Length - startContent > 0)
                            contents.AppendLine(line.Substring(startContent, line.Length - startContent).Trim());
                        startContent = 0;
                    }
                    else
                    {
                        contents.AppendLine(line); //we pruned the white space
                    }

                }

                line = reader.ReadLine();
            }

            return retVal;
        }

        /// <summary>
        /// Mostly used for specifying string formatting. Only want to expose as few things as possible. 
        /// </summary>
        internal class HelpAccessor
        {
            private HelpDictionary helpDict;
            /// <summary>
            /// Placeholder values: a key "n" replaces every "[n]" in the help text that is
            /// returned.
            /// </summary>
            private Dictionary<String, String> variables = new Dictionary<string, string>();
            internal HelpAccessor(HelpDictionary dict)
            {
                helpDict = dict;
            }

            internal void Set(String attr, String val)
            {
                variables[attr] = val;
            }

            /// <summary>
            /// Returns null when there is no dictionary or no entry for name. Example: after
            /// Set("n", "4"), the stored text "Up to [n] ports" comes back as "Up to 4 ports".
            /// </summary>
            internal String GetHelpForControl(String name)
            {
                String retVal;
                if (helpDict != null && helpDict.helpDict.TryGetValue(name, out retVal))
                {
                    foreach (var v in variables)
                        retVal = retVal.Replace(String.Format("[{0}]", v.Key), v.Value);
                    return retVal;
                }

                return null;
            }

            /// <summary>
            /// Looks up each named control as "helpContext=Name" and sets its tooltip only when
            /// text is found; children are visited whether or not the parent had a name or help.
            /// </summary>
            internal void ApplyHelp(System.Windows.Forms.ToolTip toolTip, String helpContext, IEnumerable<System.Windows.Forms.Control> controls)
            {
                foreach (var contr in controls)
                {
                    if (contr.Name != null && contr.Name.Length > 0)
                    {
                        var helpString = String.Format("{0}={1}", helpContext, contr.Name);
                        var retVal = GetHelpForControl(helpString);

                        if (retVal != null)
                        {
                            toolTip.SetToolTip(contr, retVal);
                        }
                    }

                    if (contr.HasChildren)
                    {
                        ApplyHelp(toolTip, helpContext, contr.Controls.OfType<System.Windows.Forms.Control>());
                    }
                }
            }
        }
    }
}
