using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speech bubble over the animal that sent a public message
/// </summary>
public class BubbleMessage : MonoBehaviour
{
    /// <summary>
    /// The transform the bubble follows
    /// </summary>
    private Transform _target;

    /// <summary>
    /// Shows the message over the target, and removes the bubble after the given seconds
    /// </summary>
    public void SetUp(string message, int seconds, Transform target)
    {
        GetComponentInChildren<Text>().text = message;
        _target = target;
        transform.position = target.position;
        Destroy(gameObject, seconds);
    }

    /// <inheritdoc />
    void Update()
    {
        transform.position = _target.position;
    }
}
