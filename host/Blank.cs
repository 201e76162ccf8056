// Blank placeholders for the scenes' UI and art, which are not here: every null field of an engine or UI type gets a
// plain object, named after the field, under the component's object; every [Serializable] class gets a blank instance.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Blank
{
    /// <summary>
    /// Fields are matched by exact declared type, so a field typed as a subclass or base of one of
    /// these component types is left alone. A null field of a listed type gets a new child object
    /// with that component added.
    /// </summary>
    static readonly Type[] ComponentTypes =
    {
        typeof(Text), typeof(Image), typeof(Button), typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem),
        typeof(AudioSource), typeof(Collider2D), typeof(EasyTween), typeof(RectTransform)
    };
    /// <summary>
    /// Asset fields get a bare engine object of the field's type, named after the field. It is
    /// created directly, with no GameObject or parent.
    /// </summary>
    static readonly Type[] AssetTypes = { typeof(AudioClip), typeof(Sprite), typeof(Font) };

    public static T Fill<T>(T owner) where T : Component
    {
        FillFields(owner, owner.gameObject, "");
        return owner;
    }

    static void FillFields(object target, GameObject parent, string prefix)
    {
        // Walks from the runtime type up through its base types, stopping at MonoBehaviour or
        // object, so fields declared in game base classes are filled too. DeclaredOnly keeps each
        // field from being visited once per level.
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields the engine would serialize are touched: public ones, or ones marked
                // SerializeField.
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                Type fieldType = field.FieldType;
                object value = field.GetValue(target);
                string name = prefix + field.Name;
                if (fieldType.IsArray)
                {
                    Type element = fieldType.GetElementType();
                    if (!Fillable(element)) continue;
                    // A null array becomes an empty one, so only arrays pre-sized by the caller
                    // get slots. For example, helpSprite = new Sprite[7] yields seven sprites
                    // named helpSprite[0] to helpSprite[6].
                    Array array = (Array)value ?? Array.CreateInstance(element, 0);
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(Make(element, array.GetValue(i), parent, name + "[" + i + "]"), i);
                    field.SetValue(target, array);
                }
                else if (Fillable(fieldType))
                {
                    field.SetValue(target, Make(fieldType, value, parent, name));
                }
            }
        }
    }

    static bool Fillable(Type type)
    {
        return type == typeof(GameObject) || type == typeof(Transform) || Array.IndexOf(ComponentTypes, type) >= 0
            || Array.IndexOf(AssetTypes, type) >= 0 || Serializable(type);
    }

    static bool Serializable(Type type)
    {
        // Only classes from the game's own assembly count, so framework types that happen to be
        // Serializable are never instantiated here.
        return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(GameManager).Assembly;
    }

    static object Make(Type type, object value, GameObject parent, string name)
    {
        if (Serializable(type))
        {
            value = value ?? Activator.CreateInstance(type);
            // Nested objects reuse the same parent, and their names get the field name plus a dot
            // as a prefix.
            FillFields(value, parent, name + ".");
            return value;
        }
        // The engine's overloaded != treats destroyed objects as missing, so those are replaced
        // rather than kept.
        if (value is UnityEngine.Object existing && existing != null) return value;
        if (Array.IndexOf(AssetTypes, type) >= 0)
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        if (type == typeof(GameObject))
        {
            go.SetActive(false);
            return go;
        }
        // A Transform field gets the transform of a fresh child object.
        if (type == typeof(Transform)) return go.transform;
        return go.AddComponent(type);
    }
}
