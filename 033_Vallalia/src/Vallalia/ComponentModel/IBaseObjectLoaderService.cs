/*
 * Interface that returns an untyped IList for a given Type, with an overload taking an extra
 * DateTime.
 */
using System;
using System.Collections;

namespace Vallalia.ComponentModel {
    public interface IBaseObjectLoaderService {
        IList GetList(Type objectType);
        IList GetList(Type objectType, DateTime stichtag);
    }
}
