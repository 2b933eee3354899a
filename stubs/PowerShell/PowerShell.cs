// Stand-in for the host's PowerShell (System.Management.Automation), with only the members
// PrivoTo calls. A cmdlet's objects come from $STANDIN_HOST/powershell/<Cmdlet>.txt, written in
// PowerShell's Format-List layout: "Name : value" lines, a blank line between objects.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
    public class PowerShell : IDisposable
    {
        private readonly List<Command> commands = new List<Command>();

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PowerShell AddCommand(string cmdlet)
        {
            commands.Add(new Command(cmdlet));
            return this;
        }

        public PowerShell AddParameter(string parameterName)
        {
            return AddParameter(parameterName, null);
        }

        public PowerShell AddParameter(string parameterName, object value)
        {
            commands[commands.Count - 1].Parameters.Add(new KeyValuePair<string, object>(parameterName.TrimStart('-'), value));
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            List<PSObject> objects = new List<PSObject>();
            foreach (Command command in commands)
            {
                switch (command.CommandText.ToLowerInvariant())
                {
                    case "format-list":
                        // Only one property name is taken, from the value's ToString, so an array
                        // passed as Property becomes a single name such as its type name, unlike
                        // PowerShell's Format-List, which lists each element.
                        object property = command.Parameters.FirstOrDefault(p => p.Key.Equals("Property", StringComparison.OrdinalIgnoreCase)).Value;
                        objects = new List<PSObject> { new PSObject(FormatList(objects, property == null ? null : new[] { property.ToString() })) };
                        break;
                    case "out-string":
                        objects = new List<PSObject> { new PSObject(FormatList(objects, null)) };
                        break;
                    default:
                        objects = ReadObjects(command.CommandText).Where(o => command.Parameters.All(o.Matches)).ToList();
                        break;
                }
            }
            return new Collection<PSObject>(objects);
        }

        /// <summary>
        /// Nothing is released here, unlike PowerShell, whose Dispose also disposes the runspace it
        /// created.
        /// </summary>
        public void Dispose()
        {
        }

        // Out-String keeps text as it is; other objects are listed property by property.
        private static string FormatList(List<PSObject> objects, string[] properties)
        {
            StringBuilder text = new StringBuilder();
            foreach (PSObject o in objects)
            {
                if (o.Text != null)
                {
                    text.Append(o.Text);
                    continue;
                }
                string[] names = properties ?? o.Properties.Select(p => p.Key).ToArray();
                int width = names.Max(n => n.Length);
                text.Append("\r\n");
                foreach (string name in names)
                {
                    PSMemberInfo member = o.Members[name];
                    text.Append(name.PadRight(width) + " : " + (member == null ? null : member.Value) + "\r\n");
                }
            }
            return objects.Any(o => o.Text == null) ? "\r\n" + text + "\r\n\r\n" : text.ToString();
        }

        private static List<PSObject> ReadObjects(string cmdlet)
        {
            string dir = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_HOST") ?? ".", "powershell");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f).Equals(cmdlet + ".txt", StringComparison.OrdinalIgnoreCase)) : null;
            if (file == null)
            {
                throw new CommandNotFoundException("The term '" + cmdlet + "' is not recognized as the name of a cmdlet.");
            }

            List<PSObject> objects = new List<PSObject>();
            PSObject current = null;
            foreach (string line in File.ReadAllLines(file))
            {
                int pos = line.IndexOf(':');
                if (pos < 0)
                {
                    current = null;
                    continue;
                }
                if (current == null)
                {
                    current = new PSObject(null);
                    objects.Add(current);
                }
                current.Properties.Add(new KeyValuePair<string, string>(line.Substring(0, pos).Trim(), line.Substring(pos + 1).Trim()));
            }
            return objects;
        }
    }

    public class PSObject
    {
        internal readonly string Text;
        internal readonly List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();

        internal PSObject(string text)
        {
            Text = text;
        }

        public PSMemberInfoCollection<PSMemberInfo> Members
        {
            get { return new PSMemberInfoCollection<PSMemberInfo>(this); }
        }

        // A parameter filters by the property of its name; a switch keeps objects whose property is True.
        internal bool Matches(KeyValuePair<string, object> parameter)
        {
            PSMemberInfo member = Members[parameter.Key];
            if (parameter.Value == null)
            {
                // An object that lacks the property also passes a switch.
                return member == null || member.Value.ToString().Equals("True", StringComparison.OrdinalIgnoreCase);
            }
            return member != null && member.Value.ToString().Equals(parameter.Value.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return Text ?? "@{" + string.Join("; ", Properties.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }

    public class PSMemberInfoCollection<T> where T : PSMemberInfo
    {
        private readonly PSObject owner;

        internal PSMemberInfoCollection(PSObject owner)
        {
            this.owner = owner;
        }

        // null for a member the object lacks, as in PowerShell
        public T this[string name]
        {
            get
            {
                foreach (KeyValuePair<string, string> property in owner.Properties)
                {
                    if (property.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        // Every member value is the string read from the file, whereas
                        // PowerShell's members keep their .NET types such as bool or int.
                        return (T)new PSMemberInfo(property.Value);
                    }
                }
                return null;
            }
        }
    }

    public class PSMemberInfo
    {
        internal PSMemberInfo(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class CommandNotFoundException : Exception
    {
        public CommandNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace System.Management.Automation.Runspaces
{
    public class Command
    {
        internal readonly List<KeyValuePair<string, object>> Parameters = new List<KeyValuePair<string, object>>();

        public Command(string command)
        {
            CommandText = command;
        }

        public string CommandText { get; private set; }
    }
}
