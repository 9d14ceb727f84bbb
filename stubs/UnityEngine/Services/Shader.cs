// Stand-in for Unity's Shader: a name (Find hands out one Shader per name).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (found)
            {
                Shader shader;
                // Any name gets a shader here. Unity's Find returns null for a shader it does not
                // know.
                if (!found.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    found[name] = shader;
                }
                return shader;
            }
        }
    }
}
