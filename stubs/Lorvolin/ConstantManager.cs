// Stand-in for ConstantManager of the framework library Lorvolin.Bus.Asx.FW.Common (another
// product's settings lookup, not part of this project and served by no registry). Only what the
// area panel calls: keys are read from the application's appSettings.
namespace Lorvolin.Bus.Asx.FW.Common
{
    using System.Configuration;
    using System.Globalization;

    public sealed class ConstantManager
    {
        private static readonly ConstantManager instance = new ConstantManager();

        private ConstantManager()
        {
        }

        public static ConstantManager Instance
        {
            get { return instance; }
        }

        /// <summary>True when appSettings holds the key.</summary>
        public bool CheckKey(string key)
        {
            return ConfigurationManager.AppSettings[key] != null;
        }

        /// <summary>The key's value as an integer; throws when it is absent or not a number.</summary>
        public int GetAsInt(string key)
        {
            return int.Parse(ConfigurationManager.AppSettings[key], CultureInfo.InvariantCulture);
        }
    }
}
