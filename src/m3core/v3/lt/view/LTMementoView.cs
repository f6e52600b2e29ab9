/*
 * Builds a grid of CellView objects and a row of TrSettingView objects from one memento, then
 * repaints them from later mementos. initialMemento destroys any earlier objects, creates
 * sizeField.i × sizeField.j cells from tileConfig and one target view per targetConfig entry, then
 * calls setMemento. setMemento clears highlights, copies targets, elements and substrates onto the
 * views by index, and highlights the SELECT_1 and SELECT_2 selections. When their value is true,
 * the public toggle handlers clear highlights and show a single selection type. Cells are kept in
 * row-major order, so list index and grid position agree.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.lt.view
{
	public class LTMementoView : MonoBehaviour
	{
		/// <summary>
		/// j is the column count: it sets the layout's constraint count and the row stride of cell
		/// indexes.
		/// </summary>
		private PVector2 sizeField;
		private LTMemento currentmemento;

		private CellView[] cells;
		private TrSettingView[] targetSettings;

		public GameObject prefabCellView;
		public GameObject prefabTrSettingView;
		public Transform targetLayout;
		public GridLayoutGroup gridLayout;

		public void initialMemento(LTMemento memento)
		{
			// A memento without tile config is ignored, and the existing field stays.
			if(memento.tileConfig == null) return;

			currentmemento = memento;
			sizeField = new PVector2(memento.sizeField);

			cleanField();
			cleanTarget();
			createField(memento.tileConfig);
			createTarget(memento.targetConfig);
			
			setMemento(memento);
		}

		public void setMemento(LTMemento memento)
		{
			// Needs cells from an earlier initialMemento, because cells is null until then.
			resetSelect();
			
			currentmemento = memento;
			applyConfigTarget(memento.targetConfig);
			applyConfigElement(memento.elements);
			applyConfigSubstrate(memento.substrate);

			// SELECT_1 and SELECT_2 show together; SELECT_3 appears only through activateSelectC.
			activateSelect(TypeSelect.SELECT_1);
			activateSelect(TypeSelect.SELECT_2);
		}

		public void deactivateSelect(bool value)
		{
			if(value) resetSelect();
		}

		public void activateSelectA(bool value)
		{
			if(value) findAdnActivateSelect(TypeSelect.SELECT_1);
		}

		public void activateSelectB(bool value)
		{
			if(value) findAdnActivateSelect(TypeSelect.SELECT_2);
		}

		public void activateSelectC(bool value)
		{
			if(value) findAdnActivateSelect(TypeSelect.SELECT_3);
		}

		// process 

		private void resetSelect()
		{
			for(int i = 0; i < cells.Length; i++)
			{
				cells[i].resetSelect();
			}
		}

		/// <summary>
		/// Unlike activateSelect(TypeSelect), this clears all highlights first, so only the chosen
		/// type stays visible.
		/// </summary>
		private void findAdnActivateSelect(TypeSelect type)
		{
			resetSelect();

			if(currentmemento != null && currentmemento.select != null)
			{
				for(int i = 0; i < currentmemento.select.Count; i++)
				{
					if(currentmemento.select[i].type == type)
					{
						activateSelect(currentmemento.select[i]);
					}
				}
			}
		}

		private void activateSelect(TypeSelect type)
		{
			if(currentmemento != null && currentmemento.select != null)
			{
				for(int i = 0; i < currentmemento.select.Count; i++)
				{
					if(currentmemento.select[i].type == type)
					{
						activateSelect(currentmemento.select[i]);
					}
				}
			}
		}

		private void activateSelect(LTSelect select)
		{
			int i = 0; 

			for(int iSelect = 0; iSelect < select.select.Count; iSelect++)
			{
				// Row-major index: with sizeField.j of 8, point (2, 3) maps to 2 × 8 + 3 = 19.
				i = (select.select[iSelect].i * sizeField.j) + select.select[iSelect].j;
				cells[i].setSelectType(select.type);
			}
		}

		private void applyConfigTarget(List<TrSetting> settings)
		{
			if(settings == null) return;

			// Loops over the views made by createTarget, so settings needs at least that many
			// entries, in the same order.
			for(int i = 0; i < targetSettings.Length; i++)
			{
				targetSettings[i].setTrSetting(settings[i]);
			}
		}

		private void applyConfigElement(List<GElement> elements)
		{
			if(elements == null) return;

			for(int i = 0; i < elements.Count; i++)
			{
				// elements[i] goes to cells[i], in the same row-major order as tileConfig.
				cells[i].setElementViewConfig(elements[i]);
			}
		}

		private void applyConfigSubstrate(List<GSubstrate> substrates)
		{
			if(substrates == null) return;

			for(int i = 0; i < substrates.Count; i++)
			{
				cells[i].setSubstrateViewConfig(substrates[i]);
			}
		}

		private void createField(TileConfig[] configs)
		{
			gridLayout.constraintCount = sizeField.j;
			cells = new CellView[sizeField.i * sizeField.j];

			for(int i = 0; i < cells.Length; i++)
			{
				cells[i] = createCellView();
				cells[i].name = "Cell [" + i + "]";
				// configs needs at least i × j entries.
				cells[i].setTileConfig(configs[i]);
			}
		}

		private void createTarget(List<TrSetting> settings)
		{
			targetSettings = new TrSettingView[settings.Count];

			for(int i = 0; i < targetSettings.Length; i++)
			{
				targetSettings[i] = createTrSettingView();
				targetSettings[i].name = settings[i].type + "";
				targetSettings[i].setTrSetting(settings[i]);
			}
		}

		private void cleanField()
		{
			if(cells == null) return;

			for(int i = 0; i < cells.Length; i++)
			{
				Destroy(cells[i].gameObject);
				// Unity destroys the object at the end of the frame; the array slot is cleared
				// right away.
				cells[i] = null;
			}

			cells = null;
		}

		private void cleanTarget()
		{
			if(targetSettings == null) return;

			for(int i = 0; i < targetSettings.Length; i++)
			{
				Destroy(targetSettings[i].gameObject);
				targetSettings[i] = null;
			}

			targetSettings = null;
		}

		private CellView createCellView()
		{
			GameObject _obj = Instantiate(prefabCellView, Vector3.zero, Quaternion.identity) as GameObject;
			_obj.transform.SetParent(gridLayout.transform);
			// SetParent keeps the world transform by default, so the scale is reset to 1 to undo
			// any parent scaling.
			_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			_obj.SetActive(true);

			return _obj.GetComponent<CellView>();
		}

		private TrSettingView createTrSettingView()
		{
			GameObject _obj = Instantiate(prefabTrSettingView, Vector3.zero, Quaternion.identity) as GameObject;
			_obj.transform.SetParent(targetLayout.transform);
			_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			_obj.SetActive(true);

			return _obj.GetComponent<TrSettingView>();
		}
	}
}
