/*
 * A snapshot of level-editor state: tile configs, field size, step limit, target settings,
 * per-cell elements and substrates, and groups of highlighted cells. The copy methods fill it from
 * the live CoreLogic, from a GMemento or from a Target. copyField(CoreLogic) stores the returned
 * elements and substrates without cloning them. Clone copies tile configs, elements, substrates,
 * targets and selections entry by entry. It leaves type, numberStep and sizeField at their
 * defaults.
 */
using m3core.v3;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.game.api;
using m3core.v3.game.cmp;
using m3core.v3.type;
using System.Collections.Generic;

namespace m3core.v3.lt.view
{
    public class LTMemento
    {
        public TypeLTMemento type;
        public int numberStep;
        public PVector2 sizeField;
        public List<LTSelect> select;
        public List<TrSetting> targetConfig;
        public List<GElement> elements;
        public List<GSubstrate> substrate;
        public TileConfig[] tileConfig;

        public void copyTileConfig(TileConfig[] configs)
        {
            tileConfig = new TileConfig[configs.Length];
            for (int i = 0; i < tileConfig.Length; i++)
            {
                tileConfig[i] = configs[i].Clone();
            }
        }

        public void copyField(CoreLogic core)
        {
            elements = new List<GElement>();
            substrate = new List<GSubstrate>();
            GElement current;
            PVector2 size = core.field.size;
            // Cells are stored row-major, so cell (i, j) sits at index i * size.j + j. For
            // example, cell (2, 3) on a 9×7 field is at index 17.
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    current = core.getGElement(i, j);
                    elements.Add(current);
                    substrate.Add(core.getGSubstrate(i, j));
                }
            }

            // This happens only when either field dimension is 0. elements then stays an empty
            // list while substrate becomes null.
            if (substrate.Count == 0)
            {
                substrate = null;
            }
        }

        public void copyField(GMemento memento)
        {
            elements = new List<GElement>();
            substrate = new List<GSubstrate>();

            SGBox current;
            // The GMemento's box order is kept, with each box split into a converted element and a
            // converted substrate.
            for (int i = 0; i < memento.field.Length; i++)
            {
                current = memento.field[i];
                elements.Add(GElement.convertToGObject(current.element));
                substrate.Add(GSubstrate.convertToGObject(current.substrate));
            }
        }

        public void copyTarget(CoreLogic core)
        {
            targetConfig = new List<TrSetting>();
            m3core.v3.api.ITarget target = core.target;
            // Only this overload sets numberStep, taking it from the target's
            // limitation.howMuchTake.
            numberStep = target.limitation.howMuchTake;
            for (int i = 0; i < target.configuration.Count; i++)
            {
                targetConfig.Add(target.configuration[i].Clone());
            }
        }

        public void copyTarget(m3core.v3.impl.Target target)
        {
            targetConfig = new List<TrSetting>();
            for (int i = 0; i < target.configuration.Count; i++)
            {
                targetConfig.Add(target.configuration[i].Clone());
            }
        }

        public void createSelectFromSGStep(SGStepMatch step, TypeSelect type)
        {
            // A null step adds nothing and does not even create the select list.
            if (step == null)
            {
                return;
            }

            if (select == null)
            {
                select = new List<LTSelect>();
            }

            LTSelect item = new LTSelect();
            item.type = type;
            // One group is added per call, holding a copy of every element position in the step.
            for (int i = 0; i < step.elements.Length; i++)
            {
                item.select.Add(new PVector2(step.elements[i].position));
            }

            select.Add(item);
        }

        public void createSelectFromSGSteps(SGStepMatch[] steps, TypeSelect type)
        {
            if (select == null)
            {
                select = new List<LTSelect>();
            }

            LTSelect item = new LTSelect();
            item.type = type;
            // All steps are merged into a single group in order, and positions shared between
            // steps appear more than once.
            for (int i = 0; i < steps.Length; i++)
            {
                SGStepMatch step = steps[i];
                for (int j = 0; j < step.elements.Length; j++)
                {
                    item.select.Add(new PVector2(step.elements[j].position));
                }
            }

            select.Add(item);
        }

        public LTMemento Clone()
        {
            LTMemento memento = new LTMemento();
            // Members that are null stay null in the copy, and null entries inside the element and
            // substrate lists are kept as null.
            if (tileConfig != null)
            {
                memento.copyTileConfig(tileConfig);
            }
            if (elements != null)
            {
                memento.elements = new List<GElement>();
                for (int i = 0; i < elements.Count; i++)
                {
                    memento.elements.Add(elements[i] == null ? null : elements[i].Clone());
                }
            }
            if (substrate != null)
            {
                memento.substrate = new List<GSubstrate>();
                for (int i = 0; i < substrate.Count; i++)
                {
                    memento.substrate.Add(substrate[i] == null ? null : substrate[i].Clone());
                }
            }
            if (targetConfig != null)
            {
                memento.targetConfig = new List<TrSetting>();
                for (int i = 0; i < targetConfig.Count; i++)
                {
                    memento.targetConfig.Add(targetConfig[i].Clone());
                }
            }
            if (select != null)
            {
                memento.select = new List<LTSelect>();
                for (int i = 0; i < select.Count; i++)
                {
                    memento.select.Add(select[i].Clone());
                }
            }
            return memento;
        }
    }
}
