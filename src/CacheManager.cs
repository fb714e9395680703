/*
 * Singleton holding per-session values such as the current stage key and some flags. It also holds
 * a coin counter that advances each time it is read and resets itself after half a second with no
 * reads.
 */
using UnityEngine;

public class CacheManager : SingletonMonoBehaviour<CacheManager>
{
	public string CurrentStageKey = string.Empty;
    private int _coinCount;
    private float _coinCountLimit;
    
    public int ChangeBGMFlag;
    public int AddtionalVoiceFlag;

    public bool IsClear;
    
    public int CoinCount
    {
        get
        {
            // Each read returns the current count, then increments it and restarts the 0.5 second
            // window. For example, three reads in quick succession yield 0, 1, 2.
            int resultCount = _coinCount;
            _coinCount++;
            _coinCountLimit = 0.5f;
            return resultCount;
        }
    }
    
    void Awake ()
    {
        if( this != Instance )
        {
            Destroy( this );
            return;
        }
    }
    
    public void Refresh()
    {
        _coinCount = 0;
    }
    
    void Update ()
    {
        if( _coinCountLimit == 0 )
        {
            return;
        }
        // Counts the window down by frame time and clamps it at zero. When it reaches zero the
        // counter resets, so the next read returns 0 again.
        _coinCountLimit = Mathf.Max( 0, _coinCountLimit - Time.deltaTime );
        if( _coinCountLimit == 0 )
        {
            _coinCount = 0;
        }
    }
}
