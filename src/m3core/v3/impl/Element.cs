using m3core.v3.api;
using m3core.v3.type;
using System.Collections.Generic;
using m3core.v3.cmp;

namespace m3core.v3.impl
{
    // реализация игрвого объекта 
    // дополнительные параметры должны быть записаны в подкласс
    public class Element : IElement
    {
        #region interface
        #region properties

        /// <summary>
        /// Kept in step with parent.element by the constructors, by action() when the element is
        /// removed, and by swaps.
        /// </summary>
        public IBox             parent { get; set; }          // ячейка содержащая данный объект      

        // достаточно в данном объекте хранить id, а все данные храниться в defElement
        public int      id    { get; set; }

        // состояние busy определяется парой переменных active & removeImpact
        public bool     busy  { get; set; } // занятие или зарезервирование клетки для хода
        public bool     active { get; set; } // объект принимает участие в существующем матче
        public bool     create { get; set; } // объект создан в уже существующем матче
        public bool     remove { get; set; } // объект отмечен на удаление/проверке возможности удаления
        public bool     removeImpact { get; set; } // событие удаления этого объекта

        public int      color  { get; set; }

        // базовое свойство элемента
        public int      number { get; set; }

        // мультипликатор (ехр) определяется при слиянии матча в одно целое
        public int      multiplier { get; set; }

        public TypePower   power { get; set; }
        // ***

        #endregion

        #region methods
        public IElement action(IElement element = null)
        {
            // Peels a layer off the top property first; the remove and modify checks below look at
            // the state that results.
            property.reducingLayer(element);
            // возвращаем себя, если можно удалить
            if (isCanRemove())
            {
                // Removal detaches the element from both sides only if the box still points at it,
                // so a box already holding another element is left unchanged.
                if (parent != null)
                {
                    // обновляем в боксе (чтобы для него больше не было элемента)
                    if (parent.element == this)
                    {
                        parent.element = null;
                    }
                    // обновляем у себя ссылку
                    parent = null;
                }
                // Returning the element tells the caller it was removed; null means it survived,
                // possibly with one property fewer.
                return this;
            }

            // If the top property has no layers left but more properties are underneath, the top
            // one is dropped and the next becomes active.
            if (isCanModifier())    
            {
                nextProperty(); 
            }

            return null;
        }

        // добавить свойство 
        public void addProperty(EProperty property)
        {
            if(property != null)
            {
                properties.AddLast(property);
            }
        }

        // добавить свойство 
        public void addCloneProperty(EProperty property)
        {
            if (property != null)
            {
                // A deep copy, so clones do not share mutable property state.
                EProperty  cloneProperty = new EProperty(property);
                properties.AddLast(cloneProperty);
            }
        }

        // сбросить все активные и вре временные аттрибуты
        public void resetMarks()
        {
            busy = false;
            active = false;
            create = false;
            remove = false;
            removeImpact = false;
        }

        // очистить все, восстановить начальное состояние (при добавлении этого объекта новому пользователю)
        public void reset()
        {
            resetMarks();
            // Replaces the list without clearing it, so any clone holding the old list is not
            // affected.
            properties = new LinkedList<EProperty>();
        }

        // сделать клон элемента 
        public IElement clone()
        {
            // The clone has no parent and is not placed in any box; the caller must attach it.
            IElement cloneElement = new Element((IBox)null);
            cloneElement.busy = busy;
            cloneElement.active = active;
            cloneElement.create = create;
            cloneElement.remove = remove;
            cloneElement.removeImpact = removeImpact;
            cloneElement.id = id;
            cloneElement.color = color;
            cloneElement.number = number;
            cloneElement.multiplier = multiplier;
            cloneElement.power = power;
            foreach (EProperty p in properties)
            {
                cloneElement.addCloneProperty(p);
            }
            return cloneElement;
        }

        private bool isCanRemove()
        {
            // значит на последнем слое и одно свойство
            if (property.numberLayer == 0 && properties.Count == 1)
            {
                return true;
            }
            return false;
        }

        private bool isCanModifier()
        {
            // значит на последнем слое и больше одного свойства
            if (property.numberLayer == 0 && properties.Count > 1)
            {
                return true;
            }
            return false;
        }

        // обновить траекторию движения дерева
        public void updateBeginTrajectory()
        {
            // если есть родитель
            if (parent != null)
            {
                number = 0;
            }
        }

        // переходим в следующее состояние свойства
        private void nextProperty()
        {
            // The last remaining property is never removed, so property stays non-null for an
            // element built with one.
            if(properties.Count > 1)
            {
                properties.RemoveLast();
            }
        }
        #endregion
        #endregion

        public LinkedList<EProperty> properties
        {
            get;
            set;
        }
        /// <summary>
        /// The active property is the last one in the list; it is null while the list is empty, so
        /// callers must check it.
        /// </summary>
        public EProperty property
        {
            get
            {
                if (properties.Last != null)
                {
                    return properties.Last.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// This constructor leaves properties null, so property and addProperty throw until the
        /// list is set.
        /// </summary>
        public Element()
        {

        }

        public Element(IBox parentBox)
        {
            parent = parentBox;
            if (parent != null)
            {
                // Attaching the element overwrites whatever the box held, without touching the old
                // element's parent.
                parent.element = this;
            }

            properties = new LinkedList<EProperty>();
        }

        public Element(IBox parentBox, EProperty property)
        {
            properties = new LinkedList<EProperty>();
            parent = parentBox;
            addProperty(property);
            if (parent != null)
            {
                parent.element = this;
            }
        }
    }
}
