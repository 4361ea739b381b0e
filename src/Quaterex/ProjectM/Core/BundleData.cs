namespace BuildCmpPublish
{
    /// <summary>
    /// One row of BundleData.json, written when the bundles are published: a bundle's name and the
    /// name of the bundle it depends on (empty for none).
    /// </summary>
    public class BundleData
    {
        public string name;
        public string parent;
    }
}
