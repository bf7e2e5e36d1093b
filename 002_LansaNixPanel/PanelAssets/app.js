'use strict';
// The panel's page shell: each page asks its /api route and shows what comes back, and each form
// posts what the API takes, with the CSRF token of the session (or of the visitor before sign-in).

let session = { csrf: '', account: null, role: '' };
const main = document.getElementById('main');

function el(tag, attrs, ...kids) {
  const e = document.createElement(tag);
  for (const [k, v] of Object.entries(attrs || {})) {
    if (k === 'text') e.textContent = v; else e.setAttribute(k, v);
  }
  e.append(...kids.filter(k => k != null));
  return e;
}

async function api(method, path, body) {
  const init = { method, credentials: 'same-origin', headers: {} };
  if (method === 'POST') {
    init.headers['Content-Type'] = 'application/json';
    init.headers['X-CSRF-Token'] = session.csrf;
    init.body = JSON.stringify(body || {});
  }
  const res = await fetch(path, init);
  const data = (res.headers.get('content-type') || '').includes('json') ? await res.json() : null;
  if (data && typeof data.csrf === 'string') {
    // A session body (after login or register) replaces the whole session; a 2FA challenge only its token.
    if ('role' in data) { session = data; header(); } else session.csrf = data.csrf;
  }
  return { ok: res.ok, status: res.status, data };
}

function failure(r) {
  return el('p', { class: 'error', text: (r.data && r.data.error) || 'Error ' + r.status });
}

// Any JSON as plain HTML: lists of records as tables, records as lists of fields, game art as images.
// An id under a list page links to that entry's own page.
function show(v, link) {
  if (v == null) return document.createTextNode('—');
  if (Array.isArray(v)) {
    if (v.length && v.every(r => r && typeof r === 'object' && !Array.isArray(r))) {
      const keys = [...new Set(v.flatMap(Object.keys))];
      return el('table', {}, el('tr', {}, ...keys.map(k => el('th', { text: k }))),
        ...v.map(r => el('tr', {}, ...keys.map(k => el('td', {}, field(k, r[k], link))))));
    }
    const span = el('span');
    v.forEach((x, i) => span.append(i ? ', ' : '', show(x, link)));
    return span;
  }
  if (typeof v === 'object') {
    if (typeof v.path === 'string' && typeof v.size === 'number') return qr(v);
    const dl = el('dl');
    for (const [k, x] of Object.entries(v)) dl.append(el('dt', { text: k }), el('dd', {}, field(k, x, link)));
    return dl;
  }
  if (typeof v === 'string' && /^\/img\/.+\.png/.test(v)) return el('img', { src: v, alt: '', class: 'icon' });
  return document.createTextNode(String(v));
}

function field(key, value, link) {
  return key === 'id' && link && (typeof value === 'number' || typeof value === 'string')
    ? el('a', { href: link + '/' + encodeURIComponent(value), text: String(value) })
    : show(value, link);
}

// A QR code as the server draws it: its size in modules and the path of the dark ones.
function qr(code) {
  const ns = 'http://www.w3.org/2000/svg';
  const svg = document.createElementNS(ns, 'svg');
  svg.setAttribute('viewBox', '0 0 ' + code.size + ' ' + code.size);
  svg.setAttribute('class', 'qr');
  const path = document.createElementNS(ns, 'path');
  path.setAttribute('d', code.path);
  path.setAttribute('fill', '#000');
  svg.append(path);
  return svg;
}

// One form. A field is 'name', or 'name:n' (number), 'name:b' (yes/no), 'name:t' (long text),
// 'name:j' (JSON, for lists); a dotted name nests ('target.kind'); {name} in the path takes that
// field. GET sends the fields as the query, LINK opens the address, POST sends them as JSON.
function form(title, method, path, fields, done, fixed) {
  const f = el('form', {}, el('h3', { text: title }));
  const specs = fields.map(s => { const [name, type = ''] = s.split(':'); return { name, type }; });
  for (const { name, type } of specs) {
    const input = type === 'b' ? el('input', { type: 'checkbox', name })
      : type === 't' || type === 'j' ? el('textarea', { name })
      : el('input', { name, type: type === 'n' ? 'number' : /password|current|next/i.test(name) ? 'password' : 'text' });
    f.append(el('label', { text: name }, input));
  }
  const out = el('div', { class: 'result' });
  f.append(el('button', { text: method === 'POST' ? 'Send' : 'Show' }), out);
  f.addEventListener('submit', async ev => {
    ev.preventDefault();
    let url = path;
    const body = Object.assign({}, fixed), query = new URLSearchParams();
    try {
      for (const { name, type } of specs) {
        const input = f.elements.namedItem(name);
        let v = type === 'b' ? input.checked : input.value.trim();
        if (url.includes('{' + name + '}')) { url = url.replace('{' + name + '}', encodeURIComponent(v)); continue; }
        if (v === '') continue;
        if (type === 'n') v = Number(v); else if (type === 'j') v = JSON.parse(v);
        if (method === 'POST') nest(body, name, v); else query.set(name, v);
      }
    } catch (e) {
      out.replaceChildren(el('p', { class: 'error', text: String(e) }));
      return;
    }
    if (method === 'LINK') { location.href = url; return; }
    const r = await api(method, url + (query.size ? '?' + query : ''), body);
    out.replaceChildren(r.ok ? show(r.data) : failure(r));
    if (r.ok && done) done(r.data, out);
  });
  return f;
}

function nest(o, path, v) {
  const keys = path.split('.'), last = keys.pop();
  for (const k of keys) o = o[k] = o[k] || {};
  o[last] = v;
}

async function view(path, link) {
  const r = await api('GET', path);
  return r.ok ? show(r.data, link) : failure(r);
}

function go(url) {
  history.pushState(null, '', url);
  render();
}

function signedIn(data) {
  if (data && data.account) go('/account');
}

// ---- pages ------------------------------------------------------------------------------------

const database = ['items', 'monsters', 'maps', 'cards', 'crafting', 'classes', 'pets', 'mounts', 'shops',
  'elements', 'events', 'mvps'];

// Entries whose detail page has a second view of its own.
const second = { items: 'crafting', monsters: 'combat', maps: 'world' };

const pages = {
  async ''() {
    main.append(el('h2', { text: 'Server' }), await view('/api/status'),
      el('h2', { text: 'News' }), await view('/api/news'));
  },
  database() {
    const ul = el('ul');
    for (const p of database) ul.append(el('li', {}, el('a', { href: '/' + p, text: p })));
    main.append(el('h2', { text: 'Database' }), ul);
  },
  login() {
    main.append(form('Log in', 'POST', '/api/login', ['account', 'password'], (d, out) => {
      if (d.challenge) {
        out.replaceChildren(form('Code from your authenticator app, or a recovery code', 'POST', '/api/login/2fa',
          ['code'], signedIn, { challenge: d.challengeToken }));
      } else signedIn(d);
    }));
  },
  register() {
    main.append(session.registration === false
      ? el('p', { text: 'Sign-up is closed here. Your first login in the game creates your account.' })
      : form('Create an account', 'POST', '/api/register', ['account', 'password'], signedIn));
  },
  async account() {
    if (!session.account) return go('/login');
    main.append(el('h2', { text: 'Your account' }), await view('/api/account', '/characters'),
      form('Change password', 'POST', '/api/account/password', ['current', 'next']),
      el('h2', { text: 'Security' }), await view('/api/account/security'),
      form('Turn on two-factor authentication', 'POST', '/api/account/2fa/begin', []),
      form('Confirm the first code', 'POST', '/api/account/2fa/enable', ['code']),
      form('Turn off two-factor authentication', 'POST', '/api/account/2fa/disable', ['code']),
      form('New recovery codes', 'POST', '/api/account/2fa/recovery', ['code']),
      form('Sign one browser out', 'POST', '/api/account/sessions/{handle}/end', ['handle']),
      form('Sign out everywhere else', 'POST', '/api/account/sessions/end-others', []),
      form('Log out', 'POST', '/api/logout', [], async () => { await start(); go('/'); }));
  },
  admin() {
    if (!session.account) return go('/login');
    const rank = { moderator: 1, gm: 2, admin: 3 }[session.role] || 0;
    for (const [need, title, method, path, fields] of staff) {
      if (need <= rank) main.append(form(title, method, path, fields));
    }
    if (!rank) main.append(el('p', { text: 'Only staff can open this page.' }));
  },
  profiles(parts) {
    if (parts.length > 1) return generic(parts);
    main.append(form('Find a character', 'LINK', '/profiles/{name}', ['name']));
  },
};

async function generic(parts) {
  const page = parts[0];
  if (parts.length === 1 && ['items', 'monsters', 'market'].includes(page)) {
    main.append(form('Search', 'GET', '/api/' + page, ['q'], (d, out) => out.replaceChildren(show(d, '/' + page))));
  }
  // Only a list's ids are this page's entries: a detail page's ids are of other kinds (its class, its monsters).
  main.append(await view('/api' + location.pathname + location.search, parts.length === 1 ? '/' + page : null));
  if (parts.length === 2 && second[page]) {
    main.append(el('h2', { text: second[page] }), await view('/api/' + page + '/' + parts[1] + '/' + second[page]));
  }
}

// The staff tools: the rank each needs (1 moderator, 2 GM, 3 admin), then the form.
const staff = [
  [1, 'Dashboard', 'GET', '/api/admin/dashboard', []],
  [1, 'Find accounts', 'GET', '/api/admin/accounts', ['q', 'page:n']],
  [1, 'Account', 'GET', '/api/admin/accounts/{account}', ['account']],
  [1, 'Ban', 'POST', '/api/admin/accounts/{account}/ban', ['account', 'reason', 'hours:n']],
  [1, 'Lift a ban', 'POST', '/api/admin/accounts/{account}/unban', ['account', 'reason']],
  [1, 'Sign-ins', 'GET', '/api/admin/accounts/{account}/logins', ['account']],
  [1, 'Deleted characters', 'GET', '/api/admin/accounts/{account}/deleted', ['account']],
  [1, 'Audit log', 'GET', '/api/admin/audit', ['page:n']],
  [1, 'Reports', 'GET', '/api/admin/reports', ['status', 'page:n']],
  [1, 'Report', 'GET', '/api/admin/reports/{id}', ['id']],
  [1, 'Answer a report', 'POST', '/api/admin/reports/{id}', ['id', 'status', 'assignee', 'note:t']],
  [1, 'Suspicious sign-ins', 'GET', '/api/admin/suspicious', ['hours:n', 'dupes']],
  [1, 'Character mail', 'GET', '/api/admin/characters/{id}/mail', ['id', 'page:n']],
  [2, 'Economy', 'GET', '/api/admin/economy', ['account', 'character', 'asset', 'from', 'to', 'page:n']],
  [2, 'Kick a character', 'POST', '/api/admin/characters/{id}/kick', ['id', 'reason']],
  [2, 'Teleport a character', 'POST', '/api/admin/characters/{id}/teleport', ['id', 'reason', 'map:n', 'x:n', 'z:n']],
  [2, 'Rename a character', 'POST', '/api/admin/characters/{id}/rename', ['id', 'reason', 'name']],
  [2, 'Give or take items', 'POST', '/api/admin/characters/{id}/items', ['id', 'reason', 'item:n', 'count:n']],
  [2, 'Restore a character', 'POST', '/api/admin/characters/{id}/restore', ['id', 'reason']],
  [2, 'Find items', 'GET', '/api/admin/items', ['q']],
  [2, 'Who gets a mail', 'POST', '/api/admin/mail/recipients', ['target.kind', 'target.name', 'target.onlineOnly:b', 'target.minLevel:n']],
  [2, 'Send mail', 'POST', '/api/admin/mail', ['target.kind', 'target.name', 'target.onlineOnly:b', 'target.minLevel:n',
    'title', 'text:t', 'sender', 'attachments:j', 'confirm:b', 'expected:n']],
  [2, 'Gift codes', 'GET', '/api/admin/gift-codes', []],
  [2, 'Create gift codes', 'POST', '/api/admin/gift-codes', ['codes:t', 'generateCount:n', 'prefix', 'rewards:j',
    'maxUses:n', 'perAccount:n', 'starts', 'expires', 'note']],
  [2, 'Disable a gift code', 'POST', '/api/admin/gift-codes/{code}/disable', ['code']],
  [2, 'Enable a gift code', 'POST', '/api/admin/gift-codes/{code}/enable', ['code']],
  [2, 'GM command', 'POST', '/api/admin/gm', ['character', 'line']],
  [2, 'GM history', 'GET', '/api/admin/gm/history', ['page:n']],
  [2, 'News', 'GET', '/api/admin/news', []],
  [2, 'Write news', 'POST', '/api/admin/news', ['id:n', 'title', 'body:t', 'tag', 'published', 'pinned:b']],
  [2, 'Delete news', 'POST', '/api/admin/news/{id}/delete', ['id']],
  [2, 'Broadcasts', 'GET', '/api/admin/broadcasts', []],
  [2, 'Broadcast', 'POST', '/api/admin/broadcasts', ['text', 'everyMinutes:n', 'repeats:n']],
  [2, 'Stop a broadcast', 'POST', '/api/admin/broadcasts/{id}/cancel', ['id']],
  [3, 'Server', 'GET', '/api/admin/server', []],
  [3, 'Restart, shut down or restore', 'POST', '/api/admin/server/schedule', ['kind', 'minutes:n', 'reason', 'backup']],
  [3, 'Cancel what is scheduled', 'POST', '/api/admin/server/cancel', []],
  [3, 'Hide staff in the rankings', 'POST', '/api/admin/server/rankings', ['hideStaff:b']],
  [3, 'Maintenance', 'POST', '/api/admin/server/maintenance', ['on:b', 'note']],
  [3, 'Back up now', 'POST', '/api/admin/backups', []],
  [3, 'Download a backup', 'LINK', '/api/admin/backups/{name}', ['name']],
  [3, 'Staff roles', 'GET', '/api/admin/roles', []],
  [3, 'Set a role', 'POST', '/api/admin/roles', ['account', 'role']],
  [3, 'Updates', 'GET', '/api/admin/updates', []],
  [3, 'Check for updates', 'POST', '/api/admin/updates/check', []],
  [3, 'Download a release', 'POST', '/api/admin/updates/download', ['tag']],
  [3, 'Cancel the download', 'POST', '/api/admin/updates/cancel', []],
  [3, 'Discard the download', 'POST', '/api/admin/updates/discard', []],
  [3, 'Install the update', 'POST', '/api/admin/updates/install', ['minutes:n', 'reason', 'restoreDatabase:b']],
  [3, 'Roll back', 'POST', '/api/admin/updates/rollback', ['minutes:n', 'reason', 'restoreDatabase:b']],
  [3, 'Sign an account out everywhere', 'POST', '/api/admin/accounts/{account}/logout', ['account']],
  [3, 'Reset two-factor authentication', 'POST', '/api/admin/accounts/{account}/2fa-reset', ['account']],
  [3, 'Duplicate check', 'GET', '/api/admin/items/dupes', []],
  [3, 'Trace an item', 'GET', '/api/admin/items/{id}/trace', ['id']],
];

// ---- frame ------------------------------------------------------------------------------------

function header() {
  const brand = session.brand || {};
  document.getElementById('server-name').textContent = brand.serverName || 'Panel';
  document.title = brand.serverName || 'Panel';
  const logo = document.getElementById('logo');
  if (brand.logo) { logo.src = brand.logo; logo.hidden = false; }
  if (brand.accent) document.documentElement.style.setProperty('--accent', brand.accent);
  document.getElementById('footer').textContent = brand.footer || brand.tagline || '';
  const links = ['online', 'rankings', 'news', 'database', 'guilds', 'territory', 'market', 'profiles'];
  if (session.account) links.push('account'); else links.push('login', 'register');
  if (session.role) links.push('admin');
  document.getElementById('nav').replaceChildren(...links.map(p => el('a', { href: '/' + p, text: p })));
  document.getElementById('who').textContent = session.account ? session.account + (session.role ? ' (' + session.role + ')' : '') : '';
}

async function render() {
  const parts = location.pathname.split('/').filter(Boolean).map(decodeURIComponent);
  main.replaceChildren();
  try {
    await (pages[parts[0] || ''] || generic)(parts);
  } catch (e) {
    main.append(el('p', { class: 'error', text: String(e) }));
  }
}

async function start() {
  await api('GET', '/api/session');
  header();
}

document.addEventListener('click', ev => {
  const a = ev.target.closest('a');
  if (!a || a.origin !== location.origin || /^\/(api|img|brand)\//.test(a.pathname)) return;
  ev.preventDefault();
  go(a.pathname + a.search);
});
window.addEventListener('popstate', render);
start().then(render);
