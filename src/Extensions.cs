/*
 * Static helpers for Unity types: removing all children of a transform, converting between 2D and
 * 3D vectors, angle and range math, time-based curves, and writing a texture to disk as a PNG.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using System;

public static class Extensions
{
    public static void Clear(this Transform transform)
    {
        // The children are copied to a list first, so removing them does not change the sequence
        // being walked.
        List<Transform> children = transform.Cast<Transform>().ToList();

        // In play mode Destroy is deferred to the end of the frame. In edit mode objects need
        // DestroyImmediate.
        if (Application.isPlaying)
        {
            foreach (var child in children)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
        else
        {
            foreach (var child in children)
            {
                UnityEngine.Object.DestroyImmediate(child.gameObject);
            }
        }
    }

    public static Vector2 ToV2(this Vector2Int v){
        return new Vector2(v.x, v.y);
    }
    
    public static Vector2 ToV2(this Vector3 v){
        return new Vector2(v.x, v.y);
    }

    public static Vector2 ToV2XZ(this Vector3 v){
        return new Vector2(v.x, v.z);
    }
    
    

    public static Vector3 ToV3(this Vector2 v){
        return new Vector3(v.x, v.y);
    }

    public static Vector3[] ToV3(this Vector2[] v){
        Vector3[] ret = new Vector3[v.Length];
        for (int i = 0; i < v.Length; i++){
            // Uses the implicit Vector2 to Vector3 conversion, which sets z to 0.
            ret[i] = v[i];
        }
        return ret;
    }

    /// <summary>
    /// Puts 2D y onto world z with height 0, the inverse of ToV2XZ.
    /// </summary>
    public static Vector3 ToV3XZ(this Vector2 v){

        return new Vector3(v.x, 0, v.y);
    }

    /// <summary>
    /// Returns the angle in degrees of the direction from A to B, measured from +x: A (0,0) with B
    /// (0,2) gives 90, and with B (-1,0) gives 180.
    /// </summary>
    public static float GetSegmentAngle(Vector2 A, Vector2 B){
        Vector2 diff = (B - A).normalized;
        return Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
    }

    public static void Save(this Texture2D tex, string path)
    {
        byte[] pngData = tex.EncodeToPNG();

        if (!Directory.Exists(path))
        {
            Debug.LogError(path + " path does not exist.");
            return;
        }

        // Always writes BackgroundSlice.png inside the given folder, replacing any file of that
        // name, so path must be a directory.
        File.WriteAllBytes(Path.Combine(path, "BackgroundSlice.png"), pngData);
    }

    public static float Clamp(this float f, float min, float max){
        return Mathf.Clamp(f, min, max);
    }

    public static float Clamp01(this float f){
        return Mathf.Clamp01(f);
    }
    
    public static int Clamp(this int f, int min, int max){
        return Mathf.Clamp(f, min, max);
    }

    /// <summary>
    /// Maps value linearly from one range to another: 5 in 0..10 to 100..200 gives 0.5 * 100 + 100
    /// = 150. The result is not clamped, and from1 equal to to1 divides by zero.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2) {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    /// <summary>
    /// Shifts the sine of time into 0..1, then remaps it to min..max. freq is in radians per
    /// second, so freq 2 repeats every pi seconds.
    /// </summary>
    public static float SinCurve(float freq, float min, float max, float offset = 0){
        return Remap((Mathf.Sin((Time.time * freq) + offset) + 1) * 0.5f, 0, 1, min, max);
    }

    /// <summary>
    /// Returns 0 at t 0 and at t 1 and peaks at 1 when t is 0.5, giving one smooth lift over a
    /// step.
    /// </summary>
    public static float BumpCurve(float t) {
        // The cosine function with a range from 0 to 1 and period adjustments
        return (1f - Mathf.Cos(t * Mathf.PI * 2)) * 0.5f;
    }
}
