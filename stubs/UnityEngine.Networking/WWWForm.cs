// Stand-in for Unity's WWWForm (UnityEngine.WWWForm): holds the binary fields added to it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            binaryData[fieldName] = contents;
        }
    }
}
