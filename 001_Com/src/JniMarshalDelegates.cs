internal delegate nint _JniMarshal_PPJIL_L(nint jnienv, nint klass, long p0, int p1, nint p2);

internal delegate void _JniMarshal_PPLILJJ_V(nint jnienv, nint klass, nint p0, int p1, nint p2, long p3, long p4);
