using System;

// Tuples under the short names that the JSON answers are built with (serialized as Item1, Item2, ...).
public class R<T1, T2, T3, T4> : Tuple<T1, T2, T3, T4>
{
    public R(T1 item1, T2 item2, T3 item3, T4 item4) : base(item1, item2, item3, item4) { }
}

public class R<T1, T2, T3, T4, T5, T6> : Tuple<T1, T2, T3, T4, T5, T6>
{
    public R(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6) : base(item1, item2, item3, item4, item5, item6) { }
}

namespace MainWebsite.DataClass
{
    public class c<T1, T2, T3, T4, T5> : Tuple<T1, T2, T3, T4, T5>
    {
        public c(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5) : base(item1, item2, item3, item4, item5) { }
    }
}

namespace MainWebsite.CloudService
{
    public class w<T1, T2> : Tuple<T1, T2>
    {
        public w(T1 item1, T2 item2) : base(item1, item2) { }
    }
}
