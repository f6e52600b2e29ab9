/*
 * Loads a JSON pack of mementos, either from a file chosen by seed and branch or from a string,
 * and steps through it. Each memento goes to LTMementoView, and the UI texts mirror its index, the
 * pack size, the step and the status. The path overload reads the file and delegates to
 * actionLoadConfig(string), which replaces pack and resets the index to 0. actionNextMemento and
 * actionPrevMemento move the index and redraw through changeMemento, so a pack must be loaded
 * before stepping.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using System.IO;

namespace m3core.v3.lt.view
{
	public class LTMementoController : MonoBehaviour
	{	
		public InputField inptPathToConfigs;
		public InputField inptNumberSeed;
		public InputField inptNumberBranch;

		public Text txtIndexMemento;
		public Text txtNumberMemento;
		public Text txtStatusMemento;
		public Text txtNumberStep;

		public ToggleGroup toggleGroup;
		public Toggle tglNoSelect;
		public Toggle tglGenerator;

		public LTMementoView mementoView;
		private int idxMemento;
		private LTMementoPack pack;

		public void actionLoadConfig()
		{
			string config;
			// Empty fields count as 0; any other text goes to int.Parse, which throws unless it is
			// a whole number.
			int numberSeed = parseInt(inptNumberSeed.text);
			int numberBranch = parseInt(inptNumberBranch.text);
			string pathToConfigs = inptPathToConfigs.text;

			if(!Directory.Exists(pathToConfigs)) return;

			char key = pathToConfigs[pathToConfigs.Length - 1];
			if(key == '\\' || key == '/')
			{
				// Builds "<dir>/<seed>/<branch>.txt", e.g. seed 12, branch 3 gives ".../12/3.txt".
				pathToConfigs += numberSeed.ToString() + Path.DirectorySeparatorChar + numberBranch + ".txt";
			}
			else
			{
				pathToConfigs += Path.DirectorySeparatorChar + numberSeed.ToString() + Path.DirectorySeparatorChar + numberBranch + ".txt";
			}

			if(!File.Exists(pathToConfigs)) return;

			config = File.ReadAllText(pathToConfigs);
			actionLoadConfig(config);

			tglNoSelect.isOn = true;
			tglGenerator.isOn = true;
		}

		public void actionLoadConfig(string config)
		{
			pack = JsonConvert.DeserializeObject<LTMementoPack>(config);
			// The first memento builds the whole field, so the list needs at least one entry.
			mementoView.initialMemento(pack.list[0]);

			idxMemento = 0;
			txtIndexMemento.text = "0";
			// Shows the last index, not the count: a pack of 5 mementos shows 4.
			txtNumberMemento.text = (pack.list.Count - 1) + "";

			toggleGroup.SetAllTogglesOff();
		}

		public void actionNextMemento()
		{
			idxMemento++;

			// At either end the index is clamped back and the view is not redrawn.
			if(idxMemento > pack.list.Count - 1) idxMemento = pack.list.Count - 1;
			else changeMemento();
		}

		public void actionPrevMemento()
		{
			idxMemento--;
			
			if(idxMemento < 0) idxMemento = 0;
			else changeMemento();
		}

		private void changeMemento()
		{
			txtIndexMemento.text = idxMemento + "";
			mementoView.setMemento(pack.list[idxMemento]);

			// A step of 0 leaves the previous step text in place.
			if(pack.list[idxMemento].numberStep != 0)
			{
				txtNumberStep.text = pack.list[idxMemento].numberStep + "";
			}

			txtStatusMemento.text = pack.list[idxMemento].type + "";
		}

		private int parseInt(string value)
		{
			if(value == null || value.Length == 0) return 0;
			
			return int.Parse(value);
		}
	}
}
