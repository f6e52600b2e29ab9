/*
 * Bundle description extended with a JourneyType, accepted wherever a ConfigAsset is expected.
 */
using Modules.App.Models.Types.Enums;

namespace Modules.App.Services.Bundle
{
    public class JourneyAsset : ConfigAsset
    {
        public JourneyType JourneyType;
    }
}
