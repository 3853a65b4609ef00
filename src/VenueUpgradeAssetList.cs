using UnityEngine;
using System.Collections.Generic;
