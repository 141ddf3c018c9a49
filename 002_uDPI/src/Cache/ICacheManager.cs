using System;
using System.Collections.Generic;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;

namespace uDPI.Cache
{
    public interface ICacheManager
    {
        //Get
        CacheParameter GetCacheParameter(String name);

        //Post
        bool SetCacheParameter(String name, DataValue value);

        //Clear Cache
        void ClearCache();

        //Clear Cache with List of Parameters
        void ClearCache(List<String> parameters);

    }
}
