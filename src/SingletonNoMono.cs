/*
 * Gives each type T one shared instance. It is created on the first Instance read, under a lock so
 * that concurrent first reads cannot build two.
 */
using UnityEngine;
public class SingletonNoMono <T> where T : new()
{
    private static T mInstance = default(T);
    private static object _lock = new object();
    public static T Instance
    		{
		
            	get
            	{
					
                	lock(_lock)
                	{
                    	if(null == mInstance)
                    	{
                        	mInstance = new T();
                    	}        
                	}
					
                	return mInstance;
            	}
        	}
}
