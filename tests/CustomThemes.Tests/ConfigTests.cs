using System;
using System.IO;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;
using Xunit;

namespace CustomThemes.Tests
{
    /// <summary>
    /// Follows MainWindow over the shipped config files: the window itself needs WPF, which does
    /// not run here.
    /// </summary>
    public class ConfigTests
    {
        [Fact]
        public void EveryLookupOfTheWindowFindsItsKeyInEachLanguage()
        {
            string configFolder = Path.Combine(AppContext.BaseDirectory, "config");
            JObject config = JObject.Parse(File.ReadAllText(Path.Combine(configFolder, "ui_config.json")));
            // Window_Loaded selects the saved language, which must be one of "locals".
            Assert.NotNull(config["locals"][config["language"].ToString()]);

            foreach (JProperty language in config["locals"])
            {
                JObject localizationRaw = JObject.Parse(File.ReadAllText(Path.Combine(configFolder, "localization_ui", language.Value.ToString(), "ui.json")));
                // As in Localize(): Add throws if a text repeats or equals a key.
                Dictionary<string, string> localization = localizationRaw.ToObject<Dictionary<string, string>>();
                foreach (var KeyPair in localizationRaw)
                {
                    localization.Add(KeyPair.Value.ToString(), KeyPair.Key);
                }

                foreach (string key in new[] { "roof", "wall", "crenellation", "basement", "ground", "frame", "language", "flag", "apply", "mod_config_not_found", "apply_confirm_msg" })
                {
                    Assert.True(localization.ContainsKey(key), language.Name + " lacks " + key);
                }
                foreach (string list in new[] { "Roof", "Wall", "Crenellation", "Basement", "Ground", "Frame", "Flag" })
                {
                    // The default theme takes the first material of each list.
                    Assert.NotEmpty((JArray)config[list + "MaterialPredefinedList"]);
                    foreach (string material in (JArray)config[list + "MaterialPredefinedList"])
                    {
                        // The restore shows the material's text; Apply turns that text back into the key.
                        Assert.True(localization.ContainsKey(material), language.Name + " lacks " + material);
                        Assert.Equal(material, localization[localization[material]]);
                    }
                }
            }
        }
    }
}
