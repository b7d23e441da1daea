/*
 * Holds one named display entry with its string value and status flags; the third constructor
 * copies every setting but the name from another entry.
 */
namespace Solrenor.Config
{
  class PrintItem
  {
    internal PrintItem()
    {
      Value = "";
      Valid = true;
      Ignore = false;
      Processed = null;
      Name = null;
      Uninitialised = false;
      SubDevice = 0;
    }
    internal PrintItem(string name, string value)
    {
      // An empty value marks a group header, so ("Network", "") gives GroupHeader true, while a
      // null value does not.
      GroupHeader = value == "";
      Value = value;
      Name = name;
      Valid = true;
      Ignore = false;
      Processed = null;
      Uninitialised = false;
      SubDevice = 0;
    }
    internal PrintItem(string name, PrintItem value)
    {
      Name = name;
      Formatter = value.Formatter;
      Value = value.Value;
      Valid = value.Valid;
      Uninitialised = value.Uninitialised;
      Ignore = value.Ignore;
      GroupHeader = value.GroupHeader;
      // Only the array reference is copied, so both items share one Processed array.
      Processed = value.Processed;
      SubDevice = value.SubDevice;
    }

    public string Name { get; set; }
    public ConfigObjectFormatter Formatter { get; set; }
    public string Value { get; set; }
    public bool Valid { get; set; }
    public bool Uninitialised { get; set; }
    public bool Ignore { get; set; }
    public bool GroupHeader { get; set; }
    public string[] Processed { get; set; }
    public int SubDevice { get; set; }
  }
}
