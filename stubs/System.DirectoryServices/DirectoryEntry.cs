// Stand-in for System.DirectoryServices, only for the Windows "WinNT:" directory provider, which this
// machine lacks (Mono's System.DirectoryServices speaks LDAP only). It holds just what Admin's
// frmFindNetwork calls: new DirectoryEntry(path), Name and Children.
// "WinNT:" holds one workgroup (this machine's domain name); the workgroup holds the computers this
// machine knows by name: its own name and the host names of /etc/hosts.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.DirectoryServices
{
    public class DirectoryEntry
    {
        public DirectoryEntry(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>Last part of the path: "WinNT://WORKGROUP/server" gives "server".</summary>
        public string Name
        {
            get
            {
                string[] parts = Parts;
                return parts.Length == 0 ? Path : parts[parts.Length - 1];
            }
        }

        public DirectoryEntries Children
        {
            get { return new DirectoryEntries(this); }
        }

        internal string[] Parts
        {
            get { return Path.Substring("WinNT:".Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries); }
        }
    }

    public class DirectoryEntries : IEnumerable
    {
        private readonly DirectoryEntry parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            this.parent = parent;
        }

        public IEnumerator GetEnumerator()
        {
            string[] parts = parent.Parts;
            if (parts.Length == 0)
                yield return new DirectoryEntry("WinNT://" + Environment.UserDomainName);
            else if (parts.Length == 1)
                foreach (string computer in Computers())
                    yield return new DirectoryEntry("WinNT://" + parts[0] + "/" + computer);
        }

        private static IEnumerable<string> Computers()
        {
            List<string> names = new List<string> { Environment.MachineName };
            if (File.Exists("/etc/hosts"))
            {
                foreach (string line in File.ReadAllLines("/etc/hosts"))
                {
                    string[] fields = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    // The first field is the address; IPv6 lines and the loopback names are left out.
                    if (fields.Length < 2 || fields[0].Contains(":"))
                        continue;
                    for (int i = 1; i < fields.Length; i++)
                        if (!fields[i].StartsWith("localhost") && !names.Exists(n => n.Equals(fields[i], StringComparison.OrdinalIgnoreCase)))
                            names.Add(fields[i]);
                }
            }
            return names;
        }
    }
}
