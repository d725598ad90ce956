using Protocol;
using UnityEngine;
namespace Protocol
{    
}
