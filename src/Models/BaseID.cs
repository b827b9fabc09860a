/*
 * Nested shapes for a payload laid out as d, then results, then items that each carry a numeric Id
 * and a separate numeric ID.
 */
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class BaseID
    {
        public D d { get; set; }
        public class Result
        {
            public double Id { get; set; }
            public double ID { get; set; }
        }

        public class D
        {
            public List<Result> results { get; set; }
        }
    }

}
