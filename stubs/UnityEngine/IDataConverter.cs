// Stand-in for Unity's engine (Addressables): the stream converter interface that an
// asset-bundle provider hands each bundle's data through.

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public interface IDataConverter
    {
    }
}
