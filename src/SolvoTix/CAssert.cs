/*
 * Reports unassigned Unity references by logging an error that carries the current stack trace.
 * The IsAssigned overloads check one reference or an array reference, optionally passing a
 * Transform as the log context. AutoCheck walks a component's class hierarchy by reflection,
 * filters fields through IsCheckedField, sorts them into single references or collections with
 * IsObjectCollection, and tests collections with HasMissingItem. Every report uses StackTrace for
 * its message and nothing is thrown, so execution carries on after a report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolvoTix
{
    public class CAssert
    {
        #region isNotAssigned
        public static void IsAssigned(Object _obj)
        {
            IsAssigned(_obj, null);
        }

        public static void IsAssigned(Object _obj, Transform _transform)
        {
            // Unity's overloaded equality makes a destroyed object compare equal to null here, so
            // destroyed references are reported too. The transform is handed to Debug.LogError as
            // context, so the editor can highlight that object.
            if (_obj == null)
            {
                string stackTrace = StackTrace();
                Debug.LogError(stackTrace, _transform);
            }
        }

        /// <summary>
        /// Only the array reference is tested; null or destroyed elements inside a non-null array
        /// are not reported.
        /// </summary>
        public static void IsAssigned(Object[] _obj)
        {
            if(_obj == null)
            {
                string stackTrace = StackTrace();
                Debug.LogError(stackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Checks the component's inspector fields that hold Unity objects (public ones and those
        /// marked [SerializeField], as the settings choose) and reports each unassigned one the way
        /// IsAssigned does. Fields marked [CanBeNull] or [HideInInspector] may stay empty.
        /// </summary>
        public static void AutoCheck<T>(T pClass, EObjectsToCheck pControlSettings = EObjectsToCheck.All, EPublicFieldsSettings pPublicFieldsSettings = EPublicFieldsSettings.All) where T : Component
        {
            // With no component there are no fields to read, so one report is written without
            // context and the method ends.
            if (pClass == null)
            {
                IsAssigned(pClass);
                return;
            }

            // Starts at the runtime type and climbs the base types, stopping before MonoBehaviour
            // or Component, so the script's own ancestors are checked but Unity's base classes are
            // not. DeclaredOnly limits each field to the type that declares it, and type.Name in
            // the message names that declaring type.
            for (Type type = pClass.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCheckedField(field, pPublicFieldsSettings))
                        continue;

                    object value = field.GetValue(pClass);
                    bool single = typeof(Object).IsAssignableFrom(field.FieldType);
                    bool collection = !single && IsObjectCollection(field.FieldType);
                    // Collections skips single references and SingleReferences skips collections;
                    // any other setting, such as All, checks both. Fields that are neither kind
                    // fall through and are never reported.
                    if ((single && pControlSettings == EObjectsToCheck.Collections) || (collection && pControlSettings == EObjectsToCheck.SingleReferences))
                        continue;

                    // The cast to Object sends the comparison through Unity's equality, so
                    // destroyed references count as missing. A collection fails when its container
                    // is null or any slot is empty.
                    if ((single && (value as Object) == null) || (collection && HasMissingItem(value as IEnumerable)))
                    {
                        string stackTrace = StackTrace();
                        Debug.LogError(type.Name + "." + field.Name + ": " + stackTrace, pClass.transform);
                    }
                }
            }
        }

        static bool IsCheckedField(FieldInfo pField, EPublicFieldsSettings pSettings)
        {
            // Static and [NonSerialized] fields are not serialized by Unity, so they are excluded
            // first.
            if (pField.IsStatic || pField.GetCustomAttribute<NonSerializedAttribute>() != null)
                return false;
            bool serializedPrivate = !pField.IsPublic && pField.GetCustomAttribute<SerializeField>() != null;
            if (!pField.IsPublic && !serializedPrivate)
                return false;
            if ((pSettings == EPublicFieldsSettings.PublicOnly && !pField.IsPublic) || (pSettings == EPublicFieldsSettings.SerializedPrivateOnly && pField.IsPublic))
                return false;
            // The attribute is matched only by its class name, so any attribute type named
            // CanBeNullAttribute exempts the field, whatever its namespace.
            foreach (object attribute in pField.GetCustomAttributes(true))
            {
                string name = attribute.GetType().Name;
                if (attribute is HideInInspector || name == "CanBeNullAttribute")
                    return false;
            }
            return true;
        }

        static bool IsObjectCollection(Type pType)
        {
            // Only arrays and List<T> of Unity objects count; other generic collections are
            // treated as neither single nor collection.
            if (pType.IsArray)
                return typeof(Object).IsAssignableFrom(pType.GetElementType());
            return pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(pType.GetGenericArguments()[0]);
        }

        static bool HasMissingItem(IEnumerable pItems)
        {
            // A null container counts as missing, while an empty one passes because the loop never
            // runs.
            if (pItems == null)
                return true;
            foreach (object item in pItems)
            {
                if ((item as Object) == null)
                    return true;
            }
            return false;
        }

        public static bool IsNull(object pObject)
        {
            if (pObject == null)
            {
                return true;
            }

            // A destroyed Unity object is not null as a plain object reference, so the cast is
            // needed to reach Unity's equality check.
            if (pObject is Object && (pObject as Object) == null)
            {
                return true;
            }

            return false;
        }

        static string StackTrace()
        {
            return "Null reference in " + UnityEngine.StackTraceUtility.ExtractStackTrace();
        }
    }
}
