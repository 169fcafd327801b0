using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Makes and wires scene objects as the Unity editor would: placed objects, components with their
/// serialized fields, buttons with their clicks and pointer entries.
/// </summary>
public static class Kit
{
    public static GameObject Make(string name, float x = 0f, float y = 0f, Transform parent = null, float z = 0f)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds a component and sets its fields from name and value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Driver.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    public static Button MakeButton(string name, UnityAction onClick, Transform parent = null)
    {
        Button button = Add<Button>(Make(name, 0f, 0f, parent));
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>The five mask buttons wired to their handlers: four on click, teleport on pointer down and up.</summary>
    public static void MaskButtons(UnityAction jump, UnityAction slow, UnityAction stealth, UnityAction attack, UnityAction teleportDown, UnityAction teleportUp)
    {
        MakeButton("JumpButton", jump);
        MakeButton("SlowButton", slow);
        MakeButton("StealthButton", stealth);
        MakeButton("AttackButton", attack);
        GameObject teleport = MakeButton("TeleportButton", null).gameObject;
        On(teleport, EventTriggerType.PointerDown, teleportDown);
        On(teleport, EventTriggerType.PointerUp, teleportUp);
    }

    /// <summary>Adds an EventTrigger entry of that type, as wired in the editor.</summary>
    private static void On(GameObject go, EventTriggerType type, UnityAction action)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }

    /// <summary>A trigger or solid box of that size.</summary>
    public static BoxCollider2D Box(GameObject go, bool isTrigger, float width = 1f, float height = 1f)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = isTrigger;
        box.size = new Vector2(width, height);
        return box;
    }
}
