using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Sada vychozich hodnot nastaveni. Potomek obsahuje pole se stejnymi jmeny jako nastaveni,
    /// CSettingsWrapper.LoadDefaults z nej prevezme hodnoty.
    /// </summary>
    public class CSettingsDataBase : ScriptableObject
    {
    }
}
