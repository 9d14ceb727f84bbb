using System;
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Data nastaveni pro CSettings. Potomek obsahuje serializovana pole s hodnotami
    /// a v ApplyAll je preda enginu.
    /// </summary>
    [Serializable]
    public class CSettingsWrapper<TData> where TData : CSettingsWrapper<TData>, new()
    {
        /// <summary>
        /// Prevezme zmeny a aplikuje je.
        /// </summary>
        public void Apply(TData pChanges)
        {
            Clone(pChanges);
            ApplyAll();
        }

        /// <summary>
        /// Zkopiruje hodnoty ze zdroje do tohoto objektu.
        /// </summary>
        public void Clone(TData pSource)
        {
            JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(pSource), this);
        }

        /// <summary>
        /// Prevezme hodnoty pole se stejnym jmenem ze sady vychozich hodnot.
        /// </summary>
        public void LoadDefaults(CSettingsDataBase pDataSet)
        {
            JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(pDataSet), this);
        }

        /// <summary>
        /// Vychozi hodnoty jsou ty, se kterymi se nastaveni vytvori.
        /// </summary>
        public void LoadAllDefaults()
        {
            Clone(new TData());
        }

        /// <summary>
        /// Preda vsechny hodnoty enginu (pri startu a po zmene).
        /// </summary>
        public virtual void ApplyAll()
        {
        }
    }
}
