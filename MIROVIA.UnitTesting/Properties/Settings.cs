using System.Configuration;

namespace MIROVIA.UnitTesting.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// A key of the same name in the running domain's appSettings comes first. Mono reads
        /// settings only from the entry assembly's .config, and a test runner's domain has none,
        /// so a test project sets DefaultConsoleExe there.
        /// </summary>
        public override object this[string propertyName] {
            get {
                return ConfigurationManager.AppSettings[propertyName] ?? base[propertyName];
            }
            set {
                base[propertyName] = value;
            }
        }
    }
}
