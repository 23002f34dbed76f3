namespace Ixletro.Client.AutoCAD.Core.Actions
{
    /// <summary>
    /// One entry of the exported command list: a menu macro's name, its command without the
    /// leading "^C^C", and its small image as Base64 PNG (null when it has none).
    /// </summary>
    public class AutoCadCommandItem
    {
        public string Name { get; set; }
        public string Command { get; set; }
        public string Base64Image { get; set; }
    }
}
