using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Newtonsoft.Json.Linq;

namespace CustomThemes
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Parsed ui_config.json; holds "language", the "locals" map from language name to
        /// localization folder, and the seven "...MaterialPredefinedList" arrays of material keys.
        /// </summary>
        JObject config = new JObject();
        /// <summary>
        /// Parsed mod_config.json; its "customTheme" array holds seven material keys in the order
        /// roof, wall, crenellation, basement, ground, frame, flag, matching ComboBox1 to ComboBox6
        /// and then ComboBox8.
        /// </summary>
        JObject modConfig = new JObject();
        /// <summary>
        /// Filled by Localize in both directions: material or UI key to display text, and display
        /// text back to key.
        /// </summary>
        Dictionary<string,string> localization  = new Dictionary<string, string>();

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any read or parse failure, not only a missing file, reaches the handler below,
                // which ends the process with exit code 0.
                config = JObject.Parse(File.ReadAllText(Environment.CurrentDirectory + "\\config\\ui_config.json"));
            }
            catch (Exception)
            {
                MessageBox.Show("ui_config.json was not found!" + Environment.NewLine + "Please reinstall the mod or download the mod manually to retrieve ui_config.json");
                Environment.Exit(0);
            }

            // The property names of "locals" are the language names offered in ComboBox7.
            foreach (JProperty SupportedLanguage in config["locals"])
            {
                ComboBox7.Items.Add(SupportedLanguage.Name);
            }
            // Assigning this raises ComboBox7_SelectionChanged, which runs Localize; localization
            // and the material lists are filled only through this step, so it must stay before the
            // code below that reads them.
            ComboBox7.SelectedItem = config["language"].ToString();

            try
            {
                modConfig = JObject.Parse(File.ReadAllText(Environment.CurrentDirectory + "\\config\\mod_config.json"));
            }
            catch(Exception)
            {
                // Default theme: the first key of each predefined list, placed in the same
                // seven-slot order as customTheme.
                modConfig = JObject.Parse("{\"customTheme\":[\"" +
                    config["RoofMaterialPredefinedList"][0].ToString() +
                    "\",\"" + config["WallMaterialPredefinedList"][0].ToString() +
                    "\",\"" + config["CrenellationMaterialPredefinedList"][0].ToString() +
                    "\",\"" + config["BasementMaterialPredefinedList"][0].ToString() +
                    "\",\"" + config["GroundMaterialPredefinedList"][0].ToString() +
                    "\",\"" + config["FrameMaterialPredefinedList"][0].ToString() +
                    "\",\"" + config["FlagMaterialPredefinedList"][0].ToString() + "\"]}");

                FileStream fileCreate = File.Create(Environment.CurrentDirectory + "\\config\\mod_config.json");
                fileCreate.Close();
                File.WriteAllText(Environment.CurrentDirectory + "\\config\\mod_config.json", modConfig.ToString());

                // Texts in ui.json mark line breaks with the literal "/n", which is swapped for a
                // real newline before display.
                MessageBox.Show(localization["mod_config_not_found"].Replace("/n", Environment.NewLine));
            }

            try
            {
                // Stored keys are turned into display text because the combo boxes hold translated
                // strings, not keys.
                ComboBox1.SelectedItem = localization[modConfig["customTheme"][0].ToString()];
                ComboBox2.SelectedItem = localization[modConfig["customTheme"][1].ToString()];
                ComboBox3.SelectedItem = localization[modConfig["customTheme"][2].ToString()];
                ComboBox4.SelectedItem = localization[modConfig["customTheme"][3].ToString()];
                ComboBox5.SelectedItem = localization[modConfig["customTheme"][4].ToString()];
                ComboBox6.SelectedItem = localization[modConfig["customTheme"][5].ToString()];
                ComboBox8.SelectedItem = localization[modConfig["customTheme"][6].ToString()];
            }
            catch (KeyNotFoundException)
            {
                // If any one stored key has no entry, every material list falls back to its first
                // item, not only the one that failed.
                ComboBox1.SelectedIndex = 0;
                ComboBox2.SelectedIndex = 0;
                ComboBox3.SelectedIndex = 0;
                ComboBox4.SelectedIndex = 0;
                ComboBox5.SelectedIndex = 0;
                ComboBox6.SelectedIndex = 0;
                ComboBox8.SelectedIndex = 0;
            }
        }

        private void Localize()
        {
            // The language name from config selects a folder name through "locals", and that
            // folder's ui.json supplies the key-to-text pairs.
            JObject localizationRaw = JObject.Parse(File.ReadAllText(Environment.CurrentDirectory + "\\config\\localization_ui\\" + config["locals"][config["language"].ToString()].ToString() + "\\ui.json"));
            localization = JObject.FromObject(localizationRaw).ToObject<Dictionary<string, string>>();
            foreach (var KeyPair in localizationRaw)
            {
                // Adds the reverse mapping from display text to key; Dictionary.Add throws
                // ArgumentException if a display text equals a key already present.
                localization.Add(KeyPair.Value.ToString(), KeyPair.Key);
            }

            label1.Content = localization["roof"];
            label2.Content = localization["wall"];
            label3.Content = localization["crenellation"];
            label4.Content = localization["basement"];
            label5.Content = localization["ground"];
            label6.Content = localization["frame"];
            label7.Content = localization["language"];
            label8.Content = localization["flag"];

            Button1.Content = localization["apply"];

            int index = 0;

            // Clearing the items resets the selection, so the index is saved first and restored
            // afterwards; item order follows the config list in every language, so index 2 before
            // a language switch is the same material at index 2 after it. On the first call from
            // Window_Loaded the index is -1, leaving nothing selected.
            index = ComboBox1.SelectedIndex;
            ComboBox1.Items.Clear();
            foreach (string comboboxItem in (JArray)config["RoofMaterialPredefinedList"])
            {
                ComboBox1.Items.Add(localization[comboboxItem]);
            }
            ComboBox1.SelectedIndex = index;
            index = 0;

            index = ComboBox2.SelectedIndex;
            ComboBox2.Items.Clear();
            foreach (string comboboxItem in (JArray)config["WallMaterialPredefinedList"])
            {
                ComboBox2.Items.Add(localization[comboboxItem]);
            }
            ComboBox2.SelectedIndex = index;
            index = 0;

            index = ComboBox3.SelectedIndex;
            ComboBox3.Items.Clear();
            foreach (string comboboxItem in (JArray)config["CrenellationMaterialPredefinedList"])
            {
                ComboBox3.Items.Add(localization[comboboxItem]);
            }
            ComboBox3.SelectedIndex = index;
            index = 0;

            index = ComboBox4.SelectedIndex;
            ComboBox4.Items.Clear();
            foreach (string comboboxItem in (JArray)config["BasementMaterialPredefinedList"])
            {
                ComboBox4.Items.Add(localization[comboboxItem]);
            }
            ComboBox4.SelectedIndex = index;
            index = 0;

            index = ComboBox5.SelectedIndex;
            ComboBox5.Items.Clear();
            foreach (string comboboxItem in (JArray)config["GroundMaterialPredefinedList"])
            {
                ComboBox5.Items.Add(localization[comboboxItem]);
            }
            ComboBox5.SelectedIndex = index;
            index = 0;

            index = ComboBox6.SelectedIndex;
            ComboBox6.Items.Clear();
            foreach (string comboboxItem in (JArray)config["FrameMaterialPredefinedList"])
            {
                ComboBox6.Items.Add(localization[comboboxItem]);
            }
            ComboBox6.SelectedIndex = index;
            index = 0;

            index = ComboBox8.SelectedIndex;
            ComboBox8.Items.Clear();
            foreach (string comboboxItem in (JArray)config["FlagMaterialPredefinedList"])
            {
                ComboBox8.Items.Add(localization[comboboxItem]);
            }
            ComboBox8.SelectedIndex = index;
            index = 0;
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            // Rereads the file so other content in mod_config.json is kept and only the seven
            // customTheme slots are overwritten.
            modConfig = JObject.Parse(File.ReadAllText(Environment.CurrentDirectory + "\\config\\mod_config.json"));
            // Display text goes back to its material key through the reverse entries added in
            // Localize.
            modConfig["customTheme"][0] = localization[ComboBox1.SelectedItem.ToString()];
            modConfig["customTheme"][1] = localization[ComboBox2.SelectedItem.ToString()];
            modConfig["customTheme"][2] = localization[ComboBox3.SelectedItem.ToString()];
            modConfig["customTheme"][3] = localization[ComboBox4.SelectedItem.ToString()];
            modConfig["customTheme"][4] = localization[ComboBox5.SelectedItem.ToString()];
            modConfig["customTheme"][5] = localization[ComboBox6.SelectedItem.ToString()];
            modConfig["customTheme"][6] = localization[ComboBox8.SelectedItem.ToString()];
            File.WriteAllText(Environment.CurrentDirectory + "\\config\\mod_config.json", modConfig.ToString());

            MessageBox.Show(localization["apply_confirm_msg"].Replace("/n", Environment.NewLine));
        }

        private void ComboBox7_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The language choice is written to ui_config.json at once, before the UI is
            // relocalized.
            config["language"] = ComboBox7.SelectedItem.ToString();
            File.WriteAllText(Environment.CurrentDirectory + "\\config\\ui_config.json", config.ToString());
            Localize();
        }
    }
}
