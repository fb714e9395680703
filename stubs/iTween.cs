// Stands in for iTween: ValueTo and ShakePosition, each run by an iTween component on the target, linearly.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float _time, _elapsed;
    object _from, _to;
    string _onUpdate;
    bool _isShake;
    Vector3 _shakeAmount, _shakeOffset;

    // Keys are read without regard to case, as iTween does.
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    // Sends onupdate(value) to the target each frame, the value going from→to (float, Vector3 or Color) over time.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween._from = args["from"];
        tween._to = args["to"];
        tween._time = System.Convert.ToSingle(args["time"]);
        tween._onUpdate = (string)args["onupdate"];
    }

    // Moves the target at random within ±x, ±y each frame for time, then takes the offset off again.
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween._isShake = true;
        tween._shakeAmount = new Vector3(System.Convert.ToSingle(args["x"]), System.Convert.ToSingle(args["y"]));
        tween._time = System.Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        float t = _time > 0f ? Mathf.Min(1f, _elapsed / _time) : 1f;
        if (_isShake)
        {
            var offset = t < 1f ? new Vector3(Random.Range(-_shakeAmount.x, _shakeAmount.x), Random.Range(-_shakeAmount.y, _shakeAmount.y)) : Vector3.zero;
            transform.position = transform.position - _shakeOffset + offset;
            _shakeOffset = offset;
        }
        else SendMessage(_onUpdate, Lerp(t));
        if (t >= 1f) Destroy(this);
    }

    object Lerp(float t) => _from switch
    {
        Vector3 v => v * (1f - t) + (Vector3)_to * t,
        Color c => c * (1f - t) + (Color)_to * t,
        _ => System.Convert.ToSingle(_from) * (1f - t) + System.Convert.ToSingle(_to) * t,
    };
}
