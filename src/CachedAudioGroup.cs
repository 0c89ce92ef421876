/*
 * Plays one-shot clips through AudioObject instances taken from a shared ObjectPoolV2. It limits
 * how many play at once and how often a new one may start. PlayOneShot takes an object from the
 * pool and adds it to _objects. Update must be called regularly to return finished objects to the
 * pool, and Trim evicts the earliest-started sound when maxPlay is reached.
 */
using UnityEngine;
using DL;
using DL.Cache;
using DL.Collections;


public class CachedAudioGroup
{
    private FastArray<AudioObject> _objects;
    private ObjectPoolV2<AudioObject> _cache;
    
    /// <summary>
    /// 最大播放音效数量
    /// </summary>
    public int maxPlay = -1;

    /// <summary>
    /// 两次PlayOneShot的最小间隔，不大于0表示不限制
    /// </summary>
    public float minPlayInterval;
    private float _lastPlayTime;

    public CachedAudioGroup(int maxPlay, ObjectPoolV2<AudioObject> cache)
    {
        this.maxPlay = maxPlay;
        _objects = new FastArray<AudioObject>();
        _cache = cache;
    }

    public AudioObject PlayOneShot(AudioClip clip, bool mute = false)
    {
        var curTime = Time.unscaledTime;
        if (minPlayInterval > 0f) {
            // Compares against the last accepted play. With a 0.1 interval and a last play at
            // 5.00, a call at 5.08 returns null and one at 5.11 plays. Rejected calls leave
            // _lastPlayTime unchanged.
            if (curTime - _lastPlayTime <= minPlayInterval)
            {
                return null;
            }
        }

        if (maxPlay > 0 && _objects.Count >= maxPlay)
        {
            // trim the min time item
            Trim();
        }
        _lastPlayTime = curTime;

        var ins = _cache.GetOrCreate();
        ins.PlayOneShot(clip, mute);
        _objects.Add(ins);
        return ins;
    }

    public void MuteAll()
    {
        var count = _objects.Count;
        for (var i = 0; i < count; i++)
        {
            _objects[i].Mute();
        }
    }

    public void UnmuteAll()
    {
        var count = _objects.Count;
        for (var i = 0; i < count; i++)
        {
            _objects[i].Unmute();
        }        
    }
    
    void Trim()
    {
        var count = _objects.Count;
        var minTime = float.MaxValue;
        int idx = -1;
        for (var i = 0; i < count; i++)
        {
            // The object with the earliest playStartTime is the one evicted.
            if (_objects[i].playStartTime < minTime)
            {
                idx = i;
                minTime = _objects[i].playStartTime;
            }
        }

        if (idx >= 0)
        {
            _objects[idx].Stop();   // pre-stop
            _cache.Reclaim(_objects[idx]);
            _objects.RemoveAt(idx);
        }
    }

    public void StopAll()
    {
        var count = _objects.Count;
        for (var i = 0; i < count; i++)
        {
            _objects[i].Stop();
        }
        // Objects are stopped and dropped from the group here without being handed back to the
        // pool.
        _objects.Clear();
    }

    public void Update()
    {
        var count = _objects.Count;
        var i = 0;
        while (i < count)
        {
            // Only objects that were started and are no longer playing are reclaimed. After
            // RemoveAt the same index is checked again, because later items have shifted down into
            // it.
            if (_objects[i].playStarted)
            {
                var obj = _objects[i];
                if (!obj.audioSource.isPlaying)
                {
                    obj.Stop();
                    _objects.RemoveAt(i);
                    _cache.Reclaim(obj);
                    --count;
                    continue;
                }
            }

            ++i;
        }
    }
}
