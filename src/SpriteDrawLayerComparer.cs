/*
 * Orders sprites by ascending drawLayer for use with non-generic sorts, and equal layers compare
 * as 0. The cast sprites are kept in static fields shared by every instance.
 */
using UnityEngine;
using System.Collections;

using Sprite = SpriteManager.Sprite;	//akward but needed
using System.Collections.Generic;

public class SpriteDrawLayerComparer : IComparer {
    static Sprite s1 = null;
    static Sprite s2 = null;
    int IComparer.Compare(object a, object b) {
        s1 = (Sprite)a;
        s2 = (Sprite)b;
        if (s1.drawLayer > s2.drawLayer)
            return 1;
        if (s1.drawLayer < s2.drawLayer)
            return -1;
        return 0;
    }
}
