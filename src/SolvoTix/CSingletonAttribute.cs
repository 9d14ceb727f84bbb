using System;

namespace SolvoTix
{
    /// <summary>
    /// Nastaveni singletonu: s createOnAwake se objekt vytvori sam pri prvnim pristupu k Instance,
    /// pokud ve scene neni.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class CSingletonAttribute : Attribute
    {
        public readonly bool createOnAwake;

        public CSingletonAttribute(bool createOnAwake)
        {
            this.createOnAwake = createOnAwake;
        }
    }
}
