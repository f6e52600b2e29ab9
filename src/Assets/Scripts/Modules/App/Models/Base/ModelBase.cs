/*
 * An empty base class with no members, fields or behaviour of its own.
 */
namespace Assets.Scripts.Modules.App.Models.Base
{
    public class ModelBase
    {
    }
}
