namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// An encryption set (key cycle) of the index server: its number and its name.
    /// </summary>
    public class EncryptionCycle
    {
        public EncryptionCycle(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
