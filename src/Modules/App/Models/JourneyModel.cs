/*
 * Tracks the journey list, the journey in play with the one before it, and a separately set
 * selected journey. Journeys must be assigned before any lookup, because the search methods
 * iterate it directly.
 */
using System.Collections.Generic;
using Modules.App.Domain;

namespace Modules.App.Models
{
    public class JourneyModel
    {
        private Journey _currentJourney;
        private Journey _previousJourney;

        private List<Journey> _journeys;
        private Journey _selectedJourney;

        public JourneyModel()
        {
        }

        public Journey CurrentJourney
        {
            get { return _currentJourney; }
        }

        public Journey PreviousJourney
        {
            get { return _previousJourney; }
        }

        public List<Journey> Journeys
        {
            get { return _journeys; }
            set { _journeys = value; }
        }

        public Journey SelectedJourney
        {
            get { return _selectedJourney; }
            set { _selectedJourney = value; }
        }

        /// <summary>
        /// Each call shifts the old current journey into PreviousJourney, so after two calls in a
        /// row the first journey becomes the previous one.
        /// </summary>
        public void SetJourney(Journey journey)
        {
            _previousJourney = _currentJourney;
            _currentJourney = journey;
        }

        public Journey GetJourneyByNumLevel(int numberLevel)
        {
            // Returns the first journey in list order whose HasLevel accepts the number, or null
            // if none does.
            foreach (Journey journey in Journeys)
            {
                if (journey.HasLevel(numberLevel))
                {
                    return journey;
                }
            }

            return null;
        }

        public Journey GetNextJourneyByOrder(Journey journey)
        {
            for (int j = 0; j < Journeys.Count; j++)
            {
                // Neighbours are found by matching Type, not by reference, and the first entry
                // with that Type wins. With Journeys [A, B, C], B's Type gives C as next, and a
                // journey of C's Type gets null.
                if (Journeys[j].Type == journey.Type)
                {
                    if (j + 1 <= Journeys.Count - 1)
                    {
                        return Journeys[j + 1];
                    }
                    break;
                }
            }

            return null;
        }

        public Journey GetPrevJourneyByOrder(Journey journey)
        {
            for (int j = 0; j < Journeys.Count; j++)
            {
                if (Journeys[j].Type == journey.Type)
                {
                    // Mirrors the next lookup: at index 0 the loop breaks and null is returned,
                    // and a Type not in the list also yields null.
                    if (j - 1 >= 0)
                    {
                        return Journeys[j - 1];
                    }
                    break;
                }
            }

            return null;
        }
    }
}
